/*
 * Purchase prompt for one money pack. Init fills the name, price and icon from
 * PurchaseEntry.GetMoneyPackInfo, and Click closes the topmost window before starting a purchase
 * with the pack's marketAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MoreMoneyWindow : WindowBase
{

    public Text name;
    public Image icon;
    public Text price;

    public Action callback;

    MoneyPackInfo info;

    public void Init(int packNumber)
    {
        info = PurchaseEntry.GetMoneyPackInfo(packNumber);
        name.text = info.name;
        price.text = info.price;
        icon.sprite = info.icon;
    }


    public void Click()
    {
        managerInstance.CloseTopmost();
        // Uses the info stored by Init, so Init must be called before this button can be clicked.
        LorsatoOpenIABManager.Purchase(info.marketAction);
    }
}
