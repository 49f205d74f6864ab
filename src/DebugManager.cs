/*
 * A debug panel that slides into place, fills its input fields from the saved UserData and writes
 * edited values back. Show must run before SetLevel or AddResource, because it loads the userData
 * those methods change. Each write saves through UserData.SaveData, reads again and gives the new
 * copy to AutoIncrease.Instance.data, so both hold the same object. ResetAll saves a blank
 * UserData, and ReloadScene loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class DebugManager : GALSAROSingletonMonoBehaviour<DebugManager> {

    RectTransform rect;
    public Text debugText;
    public InputField ipBaseLV;
    public InputField ipMainGunLV;
    public InputField ipCanonLV;
    public InputField ipMissileLV;
    public InputField ipAutoGun1, ipAutoGun2;
    public InputField ipAutoM1, ipAutoM2;
    public InputField ipMoney, ipGold;
    public InputField ip25HP , ip50HP , ipFullHP;
    public InputField ip25EN, ip50EN, ipFullEN;
    public InputField ipIHP, ipIEN;
    public InputField ipCurHP , ipCurEN;

    UserData userData;

    protected override void Awake()
    {
        base.Awake();
        rect = GetComponent<RectTransform>();

    }
    

    public void Show() {
        // Tweens the panel's y to 0 over 0.2 seconds; Hide tweens it back to 480.
        LeanTween.moveY(rect,0,0.2f);
        userData = UserData.ReadData();
        ipBaseLV.text = userData.BaseLevel.ToString();
        ipMainGunLV.text = userData.MainGunLevel.ToString();
        ipCanonLV.text = userData.CanonLevel.ToString();
        ipMissileLV.text = userData.MissileLevel.ToString();
        ipAutoGun1.text = userData.AutoGun1Level.ToString();
        ipAutoGun2.text = userData.AutoGun2Level.ToString();
        ipAutoM1.text = userData.AutoMissile1Level.ToString();
        ipAutoM2.text = userData.AutoMissile2Level.ToString();
        ipCurEN.text = userData.CurrentEnergy.ToString();
        ipCurHP.text = userData.CurrentHP.ToString();

    }

    public void Hide() {
        LeanTween.moveY(rect, 480, 0.2f);
    }

    public void SetLevel() {
        // int.Parse throws on empty or non-numeric text. Fields before the failing one are then
        // already changed in memory, but nothing is saved.
        userData.MainGunLevel = int.Parse(ipMainGunLV.text);
        userData.BaseLevel = int.Parse(ipBaseLV.text);
        userData.CanonLevel = int.Parse(ipCanonLV.text);
        userData.MissileLevel = int.Parse(ipMissileLV.text);
        userData.AutoGun1Level = int.Parse(ipAutoGun1.text);
        userData.AutoGun2Level = int.Parse(ipAutoGun2.text);
        userData.AutoMissile1Level = int.Parse(ipAutoM1.text);
        userData.AutoMissile2Level = int.Parse(ipAutoM2.text);
        userData.CurrentEnergy = int.Parse(ipCurEN.text);
        userData.CurrentHP = int.Parse(ipCurHP.text);
        UserData.SaveData(userData);
        // The menu's copy is the one saved when it is left, so it takes what was saved here.
        AutoIncrease.Instance.data = userData = UserData.ReadData();
    }

    public void AddResource() {
        // These add to the stored counts instead of replacing them: entering 3 with 2 stored gives
        // 5. Each field needs a number, so 0 is needed for no change.
        userData.HP25 += int.Parse(ip25HP.text);
        userData.HP50 += int.Parse(ip50HP.text);
        userData.HPFull += int.Parse(ipFullHP.text);
        userData.EN25 += int.Parse(ip25EN.text);
        userData.EN50 += int.Parse(ip50EN.text);
        userData.ENFull += int.Parse(ipFullEN.text);
        userData.HPINS += int.Parse(ipIHP.text);
        userData.ENINS += int.Parse(ipIEN.text);
        userData.Gold += int.Parse(ipGold.text);
        userData.Money += int.Parse(ipMoney.text);
        Debug.Log(userData.HP25);
        UserData.SaveData(userData);
        AutoIncrease.Instance.data = userData = UserData.ReadData();
    }

    public void ReloadScene() {
        SceneManager.LoadScene((int)Scenes.MENU);
    }

    public void ResetAll() {
        // A plain new UserData keeps field initialisers such as BaseLevel 1. Unlike
        // DefaultUserData, it has no starting money or items, and its CurrentHP is 0.
        userData = new UserData();
        UserData.SaveData(userData);
        AutoIncrease.Instance.data = userData = UserData.ReadData();
    }
}
