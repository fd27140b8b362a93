using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A money pack of the menu: shows its name and price, and a tap opens the window that sells it.
/// </summary>
public class PurchaseEntry : MonoBehaviour
{
    public int packNumber;
    public Button button;
    public TextMesh text;

    void Start()
    {
        button.buttonEvent += ButtonHandler;
        UpdateEntry();
    }

    private void ButtonHandler(string buttonId, Button.ButtonEventType eventType)
    {
        if (eventType != Button.ButtonEventType.Released)
        {
            return;
        }

        WindowManager manager = FindObjectOfType<WindowManager>();
        var window = manager.GetWindow<MoreMoneyWindow>();
        window.gameObject.SetActive(true);
        window.Init(packNumber);
        manager.ShowWindow(window, null);
    }

    public void UpdateEntry()
    {
        MoneyPackInfo info = GetMoneyPackInfo(packNumber);
        text.text = info.name + " " + info.price;
    }

    /// <summary>
    /// The lines of Resources/moneypacks split at ';': sku, name string id, price in cents, money
    /// given. Blank lines are skipped.
    /// </summary>
    public static List<string[]> ReadMoneyPacks()
    {
        var packs = new List<string[]>();
        foreach (string line in Resources.Load<TextAsset>("moneypacks").text.Split('\n'))
        {
            if (line.Trim().Length > 0)
            {
                packs.Add(line.Trim().Split(';'));
            }
        }
        return packs;
    }

    /// <summary>
    /// The n-th pack, counted from 0.
    /// </summary>
    public static MoneyPackInfo GetMoneyPackInfo(int n)
    {
        string[] pack = ReadMoneyPacks()[n];
        return new MoneyPackInfo
        {
            name = LocalizationManager.GetString(pack[1]),
            price = "$" + (int.Parse(pack[2]) / 100.0).ToString("0.00", CultureInfo.InvariantCulture),
            icon = Resources.Load<Sprite>("Textures/icons/moneyPack" + n),
            marketAction = pack[0]
        };
    }
}
