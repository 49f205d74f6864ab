using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu singleton: shows one page at a time, goes back through the pages shown before, and keeps
/// the gold, money, HP and energy displays up to date.
/// </summary>
public class PageManager : GALSAROSingletonMonoBehaviour<PageManager>
{
    public static bool isRunning;

    /// <summary>
    /// True while the last page shown is still sliding out; ShowPage, OpenShop and back do nothing
    /// then.
    /// </summary>
    public bool isChanging;

    public GameObject StartPage;
    public SuggestionPanel Suggestion;
    public HomePage HomePage;
    public SelectStagePage SelectStagePage;
    public SelectEventPage SelectEventPage;
    public ShopPage Shop;

    /// <summary>
    /// Every page, the ones above included; ShowPage finds them by GameObject name.
    /// </summary>
    public List<BasePage> Pages;

    public Text GoldText;
    public Text MoneyText;
    public Text HPText;
    public Text ENText;

    /// <summary>
    /// Invoked after gold or money changes: saves and shows the user data.
    /// </summary>
    public System.Action OnGoldChange;

    /// <summary>
    /// Invoked after levels change: recounts the HP and energy totals, saves and shows the user
    /// data.
    /// </summary>
    public System.Action OnTotalChange;

    BasePage currentPage;
    Stack<BasePage> history = new Stack<BasePage>();

    protected override void Awake()
    {
        base.Awake();
        OnGoldChange = SaveAndShowUserData;
        OnTotalChange = UpdateTotals;
    }

    void Start()
    {
        // ResultMenu reads the battle results, so they are made on the first start.
        if (BattleResultData.ReadData() == null)
        {
            BattleResultData.InitEmptyResult();
        }

        for (int i = 0; i < Pages.Count; i++)
        {
            Pages[i].HidePage();
        }

        // BreakOutStage is set on the way out of a battle or train run: 1 (Continue) comes back
        // to the events of the stage just played, 2 (main menu, abort or a loss) to the home
        // page, anything else to the start page over the home page.
        if (UserData.BreakOutStage == 1)
        {
            history.Push(HomePage);
            history.Push(SelectStagePage);
            currentPage = SelectEventPage;
        }
        else
        {
            currentPage = HomePage;
        }
        currentPage.ShowPage();
        StartPage.SetActive(UserData.BreakOutStage != 1 && UserData.BreakOutStage != 2);

        ShowUserData();
        SoundController.Instance.PlayBGM(SoundController.BGMTrack.Menu);
        GoogleAds.ShowBanner();
    }

    public void LoadScene(string name)
    {
        GoogleAds.HideBanner();
        SceneManager.LoadScene(name);
    }

    public void UpdateHPEN(UserData userData)
    {
        HPText.text = userData.CurrentHP + "/" + userData.TotalHP;
        ENText.text = userData.CurrentEnergy + "/" + userData.TotalEnergy;
    }

    public void OnButtonBackClick()
    {
        if (isChanging || history.Count == 0)
            return;

        ChangePage(history.Pop(), false);
    }

    public void OpenShop()
    {
        ChangePage(Shop, true);
    }

    /// <summary>
    /// With isSaveHistory the page shown now is remembered, so that back returns to it.
    /// </summary>
    public void ShowPage(string name, bool isSaveHistory)
    {
        ChangePage(Pages.Find(page => page.name == name), isSaveHistory);
    }

    void ChangePage(BasePage page, bool isSaveHistory)
    {
        if (isChanging || page == null)
            return;

        BasePage lastPage = currentPage;
        currentPage = page;
        page.ShowPage();
        if (lastPage == page)
            return;

        if (isSaveHistory)
        {
            history.Push(lastPage);
        }

        // The new page is in place at once; the last one shrinks away over it and is then hidden
        // and given its scale back.
        isChanging = true;
        Vector3 lastScale = lastPage.transform.localScale;
        LeanTween.scale(lastPage.gameObject, Vector3.zero, 0.2f).setIgnoreTimeScale(true).setOnComplete(() =>
        {
            lastPage.transform.localScale = lastScale;
            if (lastPage != currentPage)
            {
                lastPage.HidePage();
            }
            isChanging = false;
        });
    }

    void UpdateTotals()
    {
        UserData data = AutoIncrease.Instance.data;
        data.TotalHP = UserData.GetTotalHP();
        data.TotalEnergy = UserData.GetTotalEnergy();
        SaveAndShowUserData();
    }

    void SaveAndShowUserData()
    {
        UserData.SaveData(AutoIncrease.Instance.data);
        // Reading back makes UserData's cached copy and AutoIncrease's the same object again, so
        // that a change made through UserData.ReadData() (as Purchaser does) is the one saved next.
        AutoIncrease.Instance.data = UserData.ReadData();
        ShowUserData();
    }

    void ShowUserData()
    {
        UserData data = AutoIncrease.Instance.data;
        GoldText.text = data.Gold.ToString();
        MoneyText.text = data.Money.ToString();
        UpdateHPEN(data);
    }
}
