/*
 * Plain data for a hand-made chunk: a value grid, entrance and exit spans, dialogue and an item
 * award.
 */
using System.Collections.Generic;

public class CustomChunk {
	public int[,] data;
	
	public PathChunk.Direction entranceSide;
	public int entranceMin;
	public int entranceMax;
	
	public PathChunk.Direction exitSide;
	public int exitMin;
	public int exitMax;
	
	public List<Dialogue.Definition> dialogue;
	public Inventory.Item awardedItem;
	public int awardedItemAmount;
}
