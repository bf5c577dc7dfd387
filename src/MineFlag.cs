/*
 * Flag subtype that adds nothing to Flag.
 */
using UnityEngine;

public class MineFlag : Flag {
	
}
