/*
 * A store row for one consumable, energy or HP at 25, 50 or 100 percent, chosen by _type and
 * _percent in the inspector. UpdateData shows how many the player owns and labels the button Buy
 * at zero and Use otherwise. A click spends one to refill the shared user data, or opens the shop
 * when none are left, then pushes the new HP and energy to PageManager and refreshes the row. A
 * _percent other than 25, 50 or 100 matches no branch, so the row shows nothing and its button
 * changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBought : MonoBehaviour
{

    [SerializeField]
    private Text _buttonName;
    [SerializeField]
    private Text _numberView;
    [SerializeField]
    private ItemType _type;
    [SerializeField]
    private int _percent;

    private void Start()
    {
        // Looks the buy button up by the child name ButtonBUY, so renaming that child breaks the
        // wiring.
        transform.FindChild("ButtonBUY").GetComponent<Button>().onClick.AddListener(OnButtonClick);
        UpdateData();
    }

    /// <summary>
    /// Reads counts from the same AutoIncrease data object that OnButtonClick changes, so a refresh
    /// right after a click shows the new count.
    /// </summary>
    public void UpdateData()
    {
        UserData data = AutoIncrease.Instance.data;
        if (_type == ItemType.EN)
        {
            if (_percent == 25)
            {
                _numberView.text = data.EN25.ToString();
                _buttonName.text = data.EN25 == 0 ? "Buy" : "Use";
            }
            else if (_percent == 50)
            {
                _numberView.text = data.EN50.ToString();
                _buttonName.text = data.EN50 == 0 ? "Buy" : "Use";
            }
            else if (_percent == 100)
            {
                _numberView.text = data.ENFull.ToString();
                _buttonName.text = data.ENFull == 0 ? "Buy" : "Use";
            }
        }
        else if (_type == ItemType.HP)
        {
            if (_percent == 25)
            {
                _numberView.text = data.HP25.ToString();
                _buttonName.text = data.HP25 == 0 ? "Buy" : "Use";
            }
            else if (_percent == 50)
            {
                _numberView.text = data.HP50.ToString();
                _buttonName.text = data.HP50 == 0 ? "Buy" : "Use";
            }
            else if (_percent == 100)
            {
                _numberView.text = data.HPFull.ToString();
                _buttonName.text = data.HPFull == 0 ? "Buy" : "Use";
            }
        }
    }

    private void OnButtonClick()
    {
        print(_type + " " + _percent);
        UserData data = AutoIncrease.Instance.data;
        if (_type == ItemType.EN)
        {
            if (_percent == 25)
            {
                if (data.EN25 > 0)
                {
                    data.EN25--;
                    // Adds a quarter of the maximum, e.g. 25 of 100, capped at TotalEnergy.
                    data.CurrentEnergy = Mathf.Min(data.CurrentEnergy + (int)(data.TotalEnergy * 0.25f), data.TotalEnergy);
                }
                else
                {
                    OpenShop();
                }
            }
            else if (_percent == 50)
            {
                if (data.EN50 > 0)
                {
                    data.EN50--;
                    // Half of the maximum, truncated: with TotalEnergy 90, adding 45 to 60 gives
                    // 105, capped to 90.
                    data.CurrentEnergy = Mathf.Min(data.CurrentEnergy + (int)(data.TotalEnergy * 0.5), data.TotalEnergy);
                }
                else
                {
                    OpenShop();
                }
            }
            else if (_percent == 100)
            {
                if (data.ENFull > 0)
                {
                    data.ENFull--;
                    // Full refills ignore the current value and set it straight to the maximum.
                    data.CurrentEnergy = data.TotalEnergy;
                }
                else
                {
                    OpenShop();
                }
            }
        }
        else if (_type == ItemType.HP)
        {
            if (_percent == 25)
            {
                if (data.HP25 > 0)
                {
                    data.HP25--;
                    // A quarter is truncated toward zero: TotalHP 150 adds 37, not 37.5.
                    data.CurrentHP = Mathf.Min(data.CurrentHP + (int)(data.TotalHP * 0.25), data.TotalHP);
                }
                else
                {
                    OpenShop();
                }
            }
            else if (_percent == 50)
            {
                if (data.HP50 > 0)
                {
                    data.HP50--;
                    data.CurrentHP = Mathf.Min(data.CurrentHP + (int)(data.TotalHP * 0.5), data.TotalHP);
                }
                else
                {
                    OpenShop();
                }
            }
            else if (_percent == 100)
            {
                if (data.HPFull > 0)
                {
                    data.HPFull--;
                    data.CurrentHP = data.TotalHP;
                }
                else
                {
                    OpenShop();
                }
            }
        }
        // Runs after every branch, including the shop ones, so the HUD and this row are refreshed
        // from the data on each click.
        PageManager.Instance.UpdateHPEN(data);
        UpdateData();
    }
    private void Update()
    {
        // Escape acts as the back button while this row is active.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PageManager.Instance.OnButtonBackClick();
        }
    }

    public void OpenShop()
    {
        PageManager.Instance.OpenShop();
        PageManager.Instance.Shop.GetComponent<ShopPage>().UpdateItemBought = true;
    }
}
