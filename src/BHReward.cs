/*
 * Holds reward amounts set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class BHReward : MonoBehaviour
{
	public int money;
	public int hp25;
	public int hp50;
	public int en25;
	public int en50;
}
