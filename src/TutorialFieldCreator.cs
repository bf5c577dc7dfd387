/*
 * The tutorial level's field: its segments and custom chunks are generated the same way as any
 * linear level's.
 */
using UnityEngine;

public class TutorialFieldCreator : LinearFieldCreator {
}
