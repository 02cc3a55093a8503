/*
 * Plain data holder pairing a position with a scale factor.
 */
using UnityEngine;

public class WayPoint {
	public Vector3 scaleFactor;
	public Vector3 position;
}
