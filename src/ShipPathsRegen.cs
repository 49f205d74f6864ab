/*
 * Stores waypoints as offsets from this object and returns them in world space by adding its
 * position; for example, (2,1,0) plus (1,0,0) gives (3,1,0).
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipPathsRegen : MonoBehaviour
{
	public List<Vector3> Paths;
	public Ship.ShipType type;

	public List<Vector3> GetPathInWorldSpace ()
	{
		Vector3 rootPosition = transform.position;
		List<Vector3> list = new List<Vector3> ();
		foreach (Vector3 pos in Paths)
			list.Add (rootPosition + pos);
		return list;
	}
}
