/*
 * Keeps achievement counters and stores them as JSON under "archievement_data" in PlayerPrefs.
 * ReadData returns the cached instance unless a save has marked it dirty, in which case it parses
 * again. If parsing gives null, it creates and saves a zeroed instance. The flag starts true, so
 * the first read always loads.
 */
using UnityEngine;
public class UserArchievementData {
    public int TotalMatch;
    public int TotalSoldierDown;
    public int TotalTankDown;
    public int TotalShipDown;
    public int TotalAirCraftDown;
    public int TotalTrainDrive;

    static UserArchievementData userArchievementData;
    static bool markAsDirty = true;

    public static void SaveArchievementData(UserArchievementData u)
    {
        markAsDirty = true;
        PlayerPrefs.SetString("archievement_data", JsonUtility.ToJson(u));
    }
    public static UserArchievementData ReadData()
    {
        if(markAsDirty)
        {
            userArchievementData = JsonUtility.FromJson<UserArchievementData>(PlayerPrefs.GetString("archievement_data", string.Empty));
        }
        else
        {
            markAsDirty = false;
            return userArchievementData;
        }

        if (userArchievementData == null)
        {
            userArchievementData = new UserArchievementData();
            SaveArchievementData(userArchievementData);
        }
        markAsDirty = false;
        return userArchievementData;
    }
}
