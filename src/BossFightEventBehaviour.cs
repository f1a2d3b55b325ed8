/*
 * Declares a subclass of LevelSuccessBehaviour that adds no members of its own.
 */
using UnityEngine;

public class BossFightEventBehaviour : LevelSuccessBehaviour {
}
