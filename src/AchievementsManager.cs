/*
 * Tracks a running count per type and fires an unlock event when a count reaches a tier threshold.
 * The constructor first loads saved counts from PlayerPrefs, then builds five tiers for each of
 * five types. RegisterEvent raises a type's count and calls ParseAchievements, which raises
 * AchievementUnlocked for each still-locked tier whose threshold equals the new count. Only counts
 * are saved, and only when SaveArchievement is called; unlock flags start false in every new
 * manager.
 */
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Carries the unlocked tier to handlers of AchievementUnlocked, which is declared as a plain
/// EventHandler, so handlers must cast the args to this type to read Data.
/// </summary>
public class AchievementEventArg : EventArgs
{
	public Achievement Data;
	public AchievementEventArg(Achievement e)
	{
		this.Data = e;
	}
}
public class Achievement
{
	/// <summary>
	/// ParseAchievements compares this with equality, not "at least", so a count that skips past it
	/// never unlocks the tier.
	/// </summary>
	public int countToUnlock { get; set; }
	public bool isUnlocked{ get; set; }
	public string Message{ get; set; }
}
public  class AchievementsManager
{
	/// <summary>
	/// Holds the tier lists per type, built once in the constructor and only read afterwards.
	/// </summary>
	private Dictionary<AchievementType, List<Achievement>> _achievements;
	/// <summary>
	/// Holds the running count per type; after InitArchievement it has an entry for each of the
	/// casts of 0 through 4, which AchievementKeeperToString relies on when it indexes.
	/// </summary>
	private Dictionary<AchievementType, int> _achievementKeeper;

	public AchievementsManager()
	{
		_achievements = new Dictionary<AchievementType, List<Achievement>>();
		// Must run before any RegisterEvent call because it creates _achievementKeeper; its place
		// relative to building the tier lists does not matter.
		InitArchievement();
		List<Achievement> melesAchievements = new List<Achievement> ();
		melesAchievements.Add (new Achievement () { countToUnlock = 10, isUnlocked = false, Message = "Take down 10 Soldiers" });
		melesAchievements.Add (new Achievement () { countToUnlock = 50, isUnlocked = false, Message = "Take down 50 Soldiers" });
		melesAchievements.Add (new Achievement () { countToUnlock = 200, isUnlocked = false, Message = "Take down 200 Soldiers" });
		melesAchievements.Add (new Achievement () { countToUnlock = 400, isUnlocked = false, Message = "Take down 400 Soldiers" });
		melesAchievements.Add (new Achievement () { countToUnlock = 800, isUnlocked = false, Message = "Take down 800 Soldiers" });

		List<Achievement> truckAchievements = new List<Achievement> ();
		truckAchievements.Add (new Achievement () { countToUnlock = 2, isUnlocked = false,  Message = "Take down 2 Trucks" });
		truckAchievements.Add (new Achievement () { countToUnlock = 5, isUnlocked = false,  Message = "Take down 5 Trucks" });
		truckAchievements.Add (new Achievement () { countToUnlock = 10, isUnlocked = false,  Message = "Take down 10 Trucks" });
		truckAchievements.Add (new Achievement () { countToUnlock = 30, isUnlocked = false,  Message = "Take down 30 Trucks" });
		truckAchievements.Add (new Achievement () { countToUnlock = 100, isUnlocked = false,  Message = "Take down 100 Trucks" });

		List<Achievement> tankAchievements = new List<Achievement> ();
		tankAchievements.Add (new Achievement () { countToUnlock = 2, isUnlocked = false,  Message = "Take down 2 Tanks" });
		tankAchievements.Add (new Achievement () { countToUnlock = 5, isUnlocked = false,  Message = "Take down 5 Tanks" });
		tankAchievements.Add (new Achievement () { countToUnlock = 10, isUnlocked = false,  Message = "Take down 10 Tanks" });
		tankAchievements.Add (new Achievement () { countToUnlock = 30, isUnlocked = false,  Message = "Take down 30 Tanks" });
		tankAchievements.Add (new Achievement () { countToUnlock = 100, isUnlocked = false,  Message = "Take down 100 Tanks" });

		List<Achievement> shipAchievements = new List<Achievement> ();
		shipAchievements.Add (new Achievement () { countToUnlock = 2, isUnlocked = false,  Message = "Take down 2 Ships" });
		shipAchievements.Add (new Achievement () { countToUnlock = 5, isUnlocked = false,  Message = "Take down 5 Ships" });
		shipAchievements.Add (new Achievement () { countToUnlock = 10, isUnlocked = false,  Message = "Take down 10 Ships" });
		shipAchievements.Add (new Achievement () { countToUnlock = 30, isUnlocked = false,  Message = "Take down 30 Ships" });
		shipAchievements.Add (new Achievement () { countToUnlock = 100, isUnlocked = false,  Message = "Take down 100 Ships" });

		List<Achievement> airAchievements = new List<Achievement> ();
		airAchievements.Add (new Achievement () { countToUnlock = 2, isUnlocked = false,  Message = "Take down 2 Aircrafts" });
		airAchievements.Add (new Achievement () { countToUnlock = 5, isUnlocked = false,  Message = "Take down 5 Aircrafts" });
		airAchievements.Add (new Achievement () { countToUnlock = 10, isUnlocked = false,  Message = "Take down 10 Aircrafts" });
		airAchievements.Add (new Achievement () { countToUnlock = 30, isUnlocked = false,  Message = "Take down 30 Aircrafts" });
		airAchievements.Add (new Achievement () { countToUnlock = 100, isUnlocked = false,  Message = "Take down 100 Aircrafts" });

		_achievements.Add(AchievementType.Soldier, melesAchievements);
		_achievements.Add(AchievementType.Truck, truckAchievements);
		_achievements.Add(AchievementType.Tank, tankAchievements);
		_achievements.Add(AchievementType.Ship, shipAchievements);
		_achievements.Add(AchievementType.Air, airAchievements);

	}

	public event EventHandler AchievementUnlocked;

	protected virtual void RaiseAchievementUnlocked(Achievement ach)
	{
		// Marking the tier unlocked before notifying keeps later ParseAchievements calls from
		// raising it again in this session.
		ach.isUnlocked = true;
		// Copying the delegate to a local first means a handler that unsubscribes between the null
		// check and the call cannot cause a null call.
		var raiseEvent = AchievementUnlocked;

		if (raiseEvent != null)
		{
			raiseEvent(this, new AchievementEventArg(ach));
		}


	}

	void InitArchievement()
	{

		// The saved string is "type count" pairs joined by commas, such as "0 12,1 3,2 0,3 0,4 1",
		// the form AchievementKeeperToString writes.
		string EventKeeper = UnityEngine.PlayerPrefs.GetString("ach", string.Empty);
		UnityEngine.Debug.Log (EventKeeper);
		_achievementKeeper = new Dictionary<AchievementType, int> ();
		if (EventKeeper.Length > 0)
		{
			string[] entries = EventKeeper.Split(',');

			for(int i = 0; i < entries.Length; i++)
			{

				string[] entry = entries[i].Split(' ');

				// int.Parse throws on a malformed entry, and Add throws if a type appears twice,
				// so a bad save makes the constructor throw.
				_achievementKeeper.Add((AchievementType)int.Parse(entry[0]), int.Parse(entry[1]));

			}

		}
		// Adds a zero count for each of the five types missing from the save, which covers the
		// case of no save at all.
		for(int i = 0; i < 5; i++)
		{
			if (!_achievementKeeper.ContainsKey((AchievementType)i))
				_achievementKeeper.Add((AchievementType)i, 0);
		}
	}
	/// <summary>
	/// Nothing in this class calls it, so counts persist only if the owner does.
	/// </summary>
	public void SaveArchievement()
	{
		UnityEngine.PlayerPrefs.SetString("ach", this.AchievementKeeperToString());
	}
	private string AchievementKeeperToString()
	{
		string value = string.Empty;

		// Writes the types 0 to 4 in order, with a comma after every pair except the last.
		for (int i = 0; i < 5; i++)
		{
			value += i + " " + _achievementKeeper[(AchievementType)i];
			if(i != 4)
				value += ",";
		}
		return value;
	}
	public void RegisterEvent(AchievementType type)
	{

		// Drops events for types that have no counter, that is, anything outside the casts of 0
		// through 4 unless the save added it.
		if (!_achievementKeeper.ContainsKey(type))
		{
			return;
		}

		// The count rises before the check, so with 9 soldiers saved, one more event makes 10 and
		// unlocks the first soldier tier.
		_achievementKeeper[type]++;

		ParseAchievements(type);

	}

	public void ParseAchievements(AchievementType type)
	{
		// A dictionary holds one entry per key, so this outer loop body runs at most once.
		foreach (var achievementList in _achievements.Where(a => a.Key == type))
		{

			foreach (var ach in achievementList.Value.Where(a=>!a.isUnlocked))
			{
				// With 12 saved and a fresh manager the 10 tier is never raised, because the count
				// never equals 10 again.
				if (_achievementKeeper[type] == ach.countToUnlock)
				{
					RaiseAchievementUnlocked(ach);
				}
			}

		}
	}


}
