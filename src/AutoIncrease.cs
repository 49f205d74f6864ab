/*
 * Restores HP and energy once per second from data read on Awake, refreshes the page display after
 * each step, and saves the data on destroy.
 */
using UnityEngine;

public class AutoIncrease : GALSAROSingletonMonoBehaviour<AutoIncrease>{

    public UserData data;

	protected override void Awake()
	{
		base.Awake ();

		data = UserData.ReadData ();

	}

	void Start () {

		InvokeRepeating ("AutoIncreaseHPEN",0f,1f);
		
	}
		
	void AutoIncreaseHPEN(){

		// Level indexes the table from 1, so BaseLevel 1 reads entry 0.
		data.CurrentHP = Mathf.Min (data.CurrentHP += LVDesign .TimeRestoreHPBase[data.BaseLevel - 1], data.TotalHP);
		data.CurrentEnergy = Mathf.Min (data.CurrentEnergy += LVDesign .TimeRestoreENBase[data.BaseLevel - 1], data.TotalEnergy);

        PageManager.Instance.UpdateHPEN(data);
	}

    private void OnDestroy()
    {
        Debug.Log("OnDestroy: " + this.name);
        UserData.SaveData(data);
    }
}
