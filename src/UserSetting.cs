/*
 * Keeps game settings and stores them as JSON under "u_setting" in PlayerPrefs. ReadData parses
 * only while nothing is cached and uses DefaultUserSetting if parsing gives null. The
 * parameterless SaveData writes that cached instance, so ReadData must run before it.
 */
using UnityEngine;
using UnityEngine.UI;
public class UserSetting {
	static UserSetting userSetting;
	public int numberOpenGame;
    public bool isNeverShowRateMe;
    public bool isPushNotification = true;
	public bool isSFX = true;
	public bool isBGM = true;

	public static void SaveData(UserSetting u)
	{
		PlayerPrefs.SetString ("u_setting", JsonUtility.ToJson (u));
	}
	public static void SaveData()
	{
		PlayerPrefs.SetString ("u_setting", JsonUtility.ToJson (userSetting));
	}
	public static UserSetting ReadData()
	{
		if (userSetting == null) {
			userSetting = JsonUtility.FromJson<UserSetting> (PlayerPrefs.GetString ("u_setting", string.Empty));
        }
		if (userSetting == null) {
			userSetting = DefaultUserSetting();
		}
		return userSetting;
	}

	public static UserSetting DefaultUserSetting(){
		UserSetting u = new UserSetting ();
		return u;
	}
}
