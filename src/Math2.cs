/*
 * Returns a copy of a vector with z set to zero, building it in a shared static field.
 */
using UnityEngine;

public class Math2 {

	static Vector3 zVector;

	public static Vector3 ZIsForZero(Vector3 vec){
		zVector.x = vec.x;
		zVector.y = vec.y;
		zVector.z = 0;
		return zVector;
	}



}
