/*
 * Box stored as min and max corners; size returns max minus min per axis.
 */
using UnityEngine;

public struct GLUBounds {
    public Vector3 min;
    public Vector3 max;
	
	public Vector3 size {
		get {
			return max-min;
		}
	}
	
	public GLUBounds(Vector3 min, Vector3 max) {
		this.min = min;
		this.max = max;
	}
}
