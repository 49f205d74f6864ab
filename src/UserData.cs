/*
 * Holds the player's upgrade levels, items, money and current HP and energy, stored as JSON under
 * "data" in PlayerPrefs. It also has static fields for stage and event selection, which
 * JsonUtility does not save. ReadData caches one instance, parses again only after a save has set
 * the dirty flag, and falls back to DefaultUserData when parsing gives null.
 */
using UnityEngine;
[System.Serializable]
public class UserData {
	public static int BreakOutStage;
	public static int EventSelect = 1;
	public static int TrainLevel;
	public static int StageSelect;
	static UserData userData;

    public int CanonLevel;
    public int MissileLevel;
    public int AutoGun1Level;
    public int AutoMissile1Level;
    public int AutoGun2Level;
    public int AutoMissile2Level;
	public int ExtraEnergyLevel;
	public int ExtraHPLevel;
    public int BaseLevel = 1;
    public int MainGunLevel = 1;
    /// <summary>
    /// TotalHP and TotalEnergy start from the level 1 table entries, and DefaultUserData copies
    /// them into the current values.
    /// </summary>
    public int TotalHP = LVDesign.MainBunkerHP[0];

    public int TotalEnergy = LVDesign.MainBunkerEnergy[0];

    //Resource
    public int HP25;
    public int HP50;
    public int HPFull;

    public int EN25;
    public int EN50;
    public int ENFull;

    public int HPINS;
    public int ENINS;

    public int Money;
    public int Gold;
    public int CurrentHP;
    public int CurrentEnergy;
    public int TutorialGamePlayState;
    public bool isUsingTiltControl;

    static bool markAsDirty = true;

    public static void SaveData(UserData u)
    {
        markAsDirty = true;
        PlayerPrefs.SetString("data", JsonUtility.ToJson(u));
    }

    /// <summary>
    /// Writes the cached instance, so edits to the object ReadData returned get saved. It still
    /// sets the dirty flag, so the next read parses into a new object.
    /// </summary>
    public static void SaveData()
    {
        markAsDirty = true;
        if (userData != null)
        {
            PlayerPrefs.SetString("data", JsonUtility.ToJson(userData));
        }
    }

    public static UserData ReadData()
    {
        if(markAsDirty)
        {
            userData = JsonUtility.FromJson<UserData>(PlayerPrefs.GetString("data", string.Empty));
        }
        else
        {
            markAsDirty = false;
            return userData;
        }
            
        if (userData == null)
        {
            userData = DefaultUserData();
            SaveData(userData);
        }
        markAsDirty = false;
        return userData;
    }

    public static int GetTotalHP()
    {
        // Calls ReadData only when nothing is cached, so a pending dirty flag does not force a
        // reload here.
        if (userData == null)
        {
            userData = ReadData();
        }
        // BaseLevel counts from 1, so level 3 reads MainBunkerHP[2]. An extra level of 0 adds
        // nothing, and extra level 2 adds ExtraBunkerHP[1].
        int total = LVDesign.MainBunkerHP[userData.BaseLevel - 1];
        if (userData.ExtraHPLevel > 0)
        {
            total += LVDesign.ExtraBunkerHP[userData.ExtraHPLevel - 1];
        }
        return total;
    }

    public static int GetTotalEnergy()
    {
        if (userData == null)
        {
            userData = ReadData();
        }
        int total = LVDesign.MainBunkerEnergy[userData.BaseLevel - 1];
        if (userData.ExtraEnergyLevel > 0)
        {
            total += LVDesign.ExtraBunkerEnergy[userData.ExtraEnergyLevel - 1];
        }
        return total;
    }

    public static UserData DefaultUserData()
    {
        var u = new UserData();
        u.BaseLevel = 1;
        u.MainGunLevel = 1;
        u.CanonLevel = 0;
        u.MissileLevel = 0;
        u.CurrentHP = u.TotalHP;
        u.CurrentEnergy = u.TotalEnergy;
        u.Money = 1500;
        u.EN25 = 1;
        u.EN50 = 1;
        u.ENINS = 1;
        u.HP25 = 1;
        u.HP50 = 1;
        u.HPINS = 1;
        return u;
    }

    /// <summary>
    /// Preset of advanced levels for the first play's demo battle.
    /// </summary>
    public static UserData DemoUserData()
    {
        var u = new UserData();
        u.BaseLevel = 7;
        u.MainGunLevel = 6;
        u.CanonLevel = 2;
        u.MissileLevel = 3;
        u.AutoGun1Level = 2;
        u.AutoGun2Level = 2;
        u.AutoMissile1Level = 0;
        u.AutoMissile2Level = 0;
        u.ExtraEnergyLevel = 1;
        u.ExtraHPLevel = 1;
        u.CurrentHP = 4000;
        u.CurrentEnergy = 120000;
        return u;
    }
}
