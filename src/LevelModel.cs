/*
 * Declares an empty class that has no fields and no methods.
 */
using UnityEngine;

public class LevelModel{
	
}
