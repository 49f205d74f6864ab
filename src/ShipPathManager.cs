/*
 * Groups the ShipPathsRegen children by ship type at Start and hands out a random path on request.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class ShipPathManager : GALSAROSingletonMonoBehaviour<ShipPathManager>
{
	List<ShipPathsRegen> listShipPathRegensSmall = new List<ShipPathsRegen> ();
	List<ShipPathsRegen> listShipPathRegensBig = new List<ShipPathsRegen> ();
	List<ShipPathsRegen> listShipPathRegensHuge = new List<ShipPathsRegen> ();

	public ShipPathsRegen[] listShipPathRegens;

	void Start ()
	{
		listShipPathRegens = GetComponentsInChildren<ShipPathsRegen> ();
		for (int i = 0; i < listShipPathRegens.Length; i++) {
			// Paths of type all go only into the full array.
			if (listShipPathRegens [i].type == Ship.ShipType.big)
				listShipPathRegensBig.Add (listShipPathRegens [i]);
			else if (listShipPathRegens [i].type == Ship.ShipType.small)
				listShipPathRegensSmall.Add (listShipPathRegens [i]);
			else if (listShipPathRegens [i].type == Ship.ShipType.huge)
				listShipPathRegensHuge.Add (listShipPathRegens [i]);
		}
	}

	/// <summary>
	/// A path is first drawn from all children, so the all type, or a type with no paths of its
	/// own, falls back to any path. At least one child must exist, because an empty array leaves
	/// nothing to index. Random.Range with integers excludes the upper bound, which keeps each
	/// index valid.
	/// </summary>
	public ShipPathsRegen GetRandomShipPath (Ship.ShipType type = Ship.ShipType.all)
	{
		ShipPathsRegen shipRegen = listShipPathRegens [UnityEngine.Random.Range (0, listShipPathRegens.Length)];
		switch (type) {
		case Ship.ShipType.big:
			if (listShipPathRegensBig.Count > 0)
				shipRegen = listShipPathRegensBig [UnityEngine.Random.Range (0, listShipPathRegensBig.Count)];
			break;
		case Ship.ShipType.huge:
			if (listShipPathRegensHuge.Count > 0)
				shipRegen = listShipPathRegensHuge [UnityEngine.Random.Range (0, listShipPathRegensHuge.Count)];
			break;
		case Ship.ShipType.small:
			if (listShipPathRegensSmall.Count > 0)
				shipRegen = listShipPathRegensSmall [UnityEngine.Random.Range (0, listShipPathRegensSmall.Count)];
			break;
		default:
			break;
		}
		return shipRegen;
	}
}
