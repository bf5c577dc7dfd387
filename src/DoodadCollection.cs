/*
 * Picks a doodad prefab of a given height from the level's elements, weighted by their
 * doodadFrequency. Returns null when the level has none of that height.
 */
using UnityEngine;

public class DoodadCollection {

	public static Doodad GetDoodadReference(Doodad.Height height) {
		LevelElements elements = Level.GetLevelElements();
		float total = 0;
		for (int i = 0; i < elements.doodads.Length; i++) {
			if (elements.doodads[i] != null && elements.doodads[i].height == height) total += elements.doodadFrequency[i];
		}
		float pick = Random.value * total;
		for (int i = 0; i < elements.doodads.Length; i++) {
			if (elements.doodads[i] != null && elements.doodads[i].height == height) {
				if (pick <= elements.doodadFrequency[i]) return elements.doodads[i];
				pick -= elements.doodadFrequency[i];
			}
		}
		return null;
	}
}
