/*
 * Builds a rectangular field as a grid of path chunks about 10 units square and scatters the
 * level's mines randomly among them. It then puts the player spawner at the origin and signals
 * that the level is prepared. Before Create, each chunk gets size ranges, an entrance facing the
 * middle, anchors on inner edges and edge bounds. After Create it gets mines, powerups and
 * spawners.
 */
using UnityEngine;

public class ClassicFieldCreator : FieldCreator {
	public override void Initialize()
	{
		base.Initialize();
		
		// Calculate number of chunks
		int numChunksH = Mathf.RoundToInt(GameSettings.l.classicWidth / 10f);
		int numChunksV = Mathf.RoundToInt(GameSettings.l.classicHeight / 10f);
		// At least a 2 by 2 grid, so each axis always has both an outer-left and an outer-right
		// chunk.
		if(numChunksH < 2) numChunksH = 2;
		if(numChunksV < 2) numChunksV = 2;
		
		// Calculate avg dimensions of single chunk
		int chunkWidth = GameSettings.l.classicWidth / numChunksH;
		// Integer division. With a width of 63, round(6.3) gives 6 chunks of 10 each, and the
		// origin below is -31 because division truncates toward zero.
		int chunkHeight = GameSettings.l.classicHeight / numChunksV;
		
		// Calculate origins
		int xPos = -GameSettings.l.classicWidth / 2;
		int zPos = -GameSettings.l.classicHeight / 2;
		
		int totalMines = GameSettings.l.totalMines;
		
		int totalSquares = numChunksV * numChunksH;
		
		int[] mineArray = new int[totalSquares];
		// Each mine goes to a uniformly random cell, so one chunk can get several and another
		// none. Cells are indexed xi + zi * numChunksH, the same order used when mines are added.
		for(int i = 0; i < totalMines; i++) {
			mineArray[Random.Range(0, totalSquares)]++;
		}
		
		// Generate chunks
		for(int zi = 0; zi < numChunksV; zi++) {
			for(int xi = 0; xi < numChunksH; xi++) {
				PathChunk newChunk = (PathChunk)Instantiate(chunkRef);
				
				newChunk.WidthRange(chunkWidth - 2, chunkWidth + 2);
				newChunk.HeightRange(chunkHeight - 2, chunkHeight + 2);
				
				// Anchor to nothing on the two front corners. Also add entrance.
				if(xi < numChunksH/2) {
					newChunk.SetEntrance(PathChunk.Direction.East,
						chunkWidth*(xi+1) + xPos, chunkHeight*zi + zPos, chunkHeight*(zi+1) + zPos);
					if(xi != 0)
						newChunk.AnchorW(chunkWidth*xi + xPos);
				}
				else {
					newChunk.SetEntrance(PathChunk.Direction.West,
						chunkWidth*xi + xPos, chunkHeight*zi + zPos, chunkHeight*(zi+1) + zPos);
					if(xi != (numChunksH-1))
						newChunk.AnchorE(chunkWidth*(xi+1) - 1 + xPos);
				}
				
				if(zi != 0)
					newChunk.AnchorS(chunkHeight*zi + zPos);
				
				if(zi != (numChunksV-1))
					newChunk.AnchorN(chunkHeight*(zi+1) - 1 + zPos);
				
				// Add overlap buffer
				newChunk.xMinS = chunkWidth*xi + xPos;
				newChunk.xMaxS = chunkWidth*(xi+1) - 1 + xPos;
				newChunk.xMinN = chunkWidth*xi + xPos;
				newChunk.xMaxN = chunkWidth*(xi+1) - 1 + xPos;
				
				newChunk.yMinW = chunkHeight*zi + zPos;
				newChunk.yMaxW = chunkHeight*(zi+1) - 1 + zPos;
				newChunk.yMinE = chunkHeight*zi + zPos;
				newChunk.yMaxE = chunkHeight*(zi+1) - 1 + zPos;
				
				newChunk.Create();
				
				chunks.Add(newChunk);
				
				newChunk.AddMines(mineArray[xi+zi*numChunksH]);
				newChunk.AddPowerups(GameSettings.l.basePowerupDensity);
				newChunk.AddSpawners();
			}
		}
		
		// Puts the player spawner on the plot at the origin, the field's centre, once every chunk
		// is built.
		GetPlot(0f, 0f).SetSurfaceComponent(chunkRef.playerSpawnerReference, false);
		Level.LevelPrepared();
	}
}
