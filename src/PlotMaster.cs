/*
 * Draws the plots' tiles as one mesh: each plot keeps a PlotEffect on this master, named after its
 * revealed state and cut from the master's atlas. Start gives it the field's ground material. It
 * also holds the mine prefab that plots place.
 */
using UnityEngine;

public class PlotMaster : PlotEffectMaster {

	public Mine minePrefab;

	void Start() {
		renderer.sharedMaterial = Level.Field().groundMaterial;
	}
}
