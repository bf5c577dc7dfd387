/*
 * Marks an object that draws part of the field's border, so the cheats menu can toggle it.
 */
using UnityEngine;

public class Border : MonoBehaviour {
}
