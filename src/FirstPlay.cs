/*
 * Sets up the first-play session. Awake saves demo user data before anything reads it. Start marks
 * the page manager as running, pauses attacker spawning, opens the conversation overlay, raises
 * the popup level and logs the screen. About 2.2 seconds later the fire buttons are hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirstPlay : GALSAROSingletonMonoBehaviour<FirstPlay>
{
    protected override void Awake()
    {
        // base awake
        base.Awake();
        // This runs in Awake so the demo data is saved before any Start method loads user data.
        FakeUserData();
    }

    // Use this for initialization
    void Start()
    {
        // attack enemy auto
        PageManager.isRunning = true;
        StartCoroutine(StartAuto());
        // The conversation is placed under the same parent as the gameplay menu, then centred at
        // normal scale.
        var chatPlay = Instantiate(Resources.Load("Prefabs/Menu/Conversation") as GameObject, GamePlayMenuController.Instance.transform.parent);
        chatPlay.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        chatPlay.GetComponent<RectTransform>().localScale = Vector3.one;
        PopupMenu.topPopupLevel = 10000;
        GoogleAnalyticsV4.instance.LogScreen("FirstPlay");
    }
    IEnumerator StartAuto()
    {
        yield return true;
        // hide all fire button until option is hidden
        AttackerSpawner.Instance.SetPauserSpawn(true);
        // The two waits add up to 2.2 seconds after spawning is paused.
        yield return new WaitForSeconds(1.1f);
        yield return new WaitForSeconds(1.1f);
        GamePlayMenuController.Instance.HideAllFireButton();
    }

    // make fake userdata
    public void FakeUserData()
    {
        var demoData = UserData.DemoUserData();
        UserData.SaveData(demoData);
    }
}
