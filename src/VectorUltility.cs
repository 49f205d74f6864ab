/*
 * Helpers for rotating a point about a pivot and picking random points on the XY plane, either on
 * a circle or inside a rectangle.
 */
using UnityEngine;

public static class VectorUltility 
{
	public static Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles)
	{
		var dir = point - pivot; 
		// Example: point (1,0,0), pivot origin, angles (0,0,90) gives (0,1,0).
		dir = Quaternion.Euler (angles) * dir; 
		point = dir + pivot;
		return point;
	}

	public static Vector3 RandomPosition (this Vector3 origin, float distance)
	{
		// Z starts at 1 and origin is then added, so the result's z is origin.z + 1.
		Vector3 randomDirection = Vector3.one;
		float angle = UnityEngine.Random.Range (0f, Mathf.PI * 2);
		randomDirection.x = Mathf.Cos (angle) * distance;
		randomDirection.y = Mathf.Sin (angle) * distance;

		return randomDirection + origin;
	}

	public static Vector3 RandomPosition (this Vector3 topLeft,Vector3 bottomRight)
	{
		// Z is always 1 here, whatever the corners are.
		Vector3 newPosition = Vector3.one;
		newPosition.x = UnityEngine.Random.Range (topLeft.x, bottomRight.x); 
		newPosition.y = UnityEngine.Random.Range (topLeft.y, bottomRight.y);

		return newPosition;
	}
	public static Vector3 RandomPosition (this Vector3 origin, float width,float height)
	{
		Vector3 newPosition = Vector3.one;
		// Example: origin.x 2 and width 4 give x between 0 and 4.
		newPosition.x = origin.x + UnityEngine.Random.Range (-width * 0.5f, width * 0.5f); 
		newPosition.y = origin.y + UnityEngine.Random.Range (-height * 0.5f, height * 0.5f);

		return newPosition;
	}
}
