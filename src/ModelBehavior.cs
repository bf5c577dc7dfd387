/*
 * Spawns a copy of a prefab as a child model and can swap it for another.
 */
using UnityEngine;

public class ModelBehavior : MonoBehaviour {
	public GameObject modelReference;
	
	protected GameObject model;
	
	public virtual void Awake() {
		InitializeModel(modelReference);
	}
	
	/// <summary>
	/// Calling again destroys the previous model first. The prefab's local scale, position and
	/// rotation are saved and reapplied because setting parent keeps the world transform, which
	/// would otherwise change them.
	/// </summary>
	public void InitializeModel(GameObject prefab) {
		if (model != null) {
			Destroy(model.gameObject);
		}
		model = (GameObject)Instantiate(prefab);
		Vector3 scale = model.transform.localScale;
		Vector3 position = model.transform.localPosition;
		Quaternion rotation = model.transform.localRotation;
		model.transform.parent = transform;
		model.transform.localScale = scale;
		model.transform.localPosition = position;
		model.transform.localRotation = rotation;
	}
	
	public virtual void Start() {
	}
	
	public GameObject Model() {
		return model;
	}
}
