/*
 * Shows a redeem-code box. CopyCDKey stores the text field's contents, and Exchange starts a
 * coroutine that registers the player if needed and sends the code through WebService. OnExchanged
 * then turns the server reply into a new car or diamonds. CopyCDKey must run before Exchange;
 * otherwise cdkey is empty, a prompt appears and nothing is sent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputBoxCtrl : GameCtrlBase
{
    private string cdkey = string.Empty;

    public static GameObject OpenInputBox(GameObject _parent)
    {
        GameObject panel = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/InputBox"));
        panel.name = "InputBox";
        InputBoxCtrl inputBoxCtrl = panel.GetComponent<InputBoxCtrl>();
        inputBoxCtrl.Init();
        return panel;
    }

    protected override void Init()
    {
        // Clears any code left from a previous use of this component.
        cdkey = string.Empty;
        base.Init();
    }

    public void CopyCDKey()
    {
        cdkey = this["input"].target.GetComponent<UIInput>().value;
    }

    public void Exchange()
    {
        StartCoroutine(ExchangeFromNetWork());
    }

    public IEnumerator ExchangeFromNetWork()
    {
        WebService.GetDeviceMacAddress();
        // The exchange call comes after a fast registration when no user id is stored yet, and
        // waits for it to finish.
        if (string.IsNullOrEmpty(UIManager.instance.playerInfo.userid))
        {
            yield return StartCoroutine(WebService.FastRegister());
        }
        if (!string.IsNullOrEmpty(cdkey))
        {
            yield return StartCoroutine(WebService.ExchangeCDKey(cdkey, OnExchanged));
        }
        else
        {
            MessageBoxCtrl.ShowUp("请输入兑换码！", null);
        }
    }

    public void OnExchanged(string text)
    {
        // Reads equipmentId from the first element of dataList. Only 15 and 16 grant anything, but
        // the box closes for any value.
        var reply = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
        var list = reply["dataList"] as List<object>;
        var entry = list[0] as Dictionary<string, object>;
        int equipmentId = int.Parse(entry["equipmentId"].ToString());

        if (equipmentId == 15)
        {
            // With no owned record, the car is new. A DyCarInfo is built from the static
            // definition's stats, with id set to the owned count plus one and color 0, then
            // stored, and the main menu car info is refreshed.
            if (LocalDataService.GetDyCarInfoByStId(15) == null)
            {
                StCarInfo stCarInfo = LocalDataService.GetStCarInfoById(15);
                DyCarInfo dyCarInfo = new DyCarInfo();
                dyCarInfo.id = LocalDataService.GetAllDyCarInfo().Length + 1;
                dyCarInfo.st_id = stCarInfo.id;
                dyCarInfo.speed = stCarInfo.speed;
                dyCarInfo.turto = stCarInfo.turto;
                dyCarInfo.smart = stCarInfo.smart;
                dyCarInfo.power = stCarInfo.power;
                dyCarInfo.mana = stCarInfo.mana;
                dyCarInfo.hp = stCarInfo.hp;
                dyCarInfo.color = 0;
                LocalDataService.InsertDyCarInfo(dyCarInfo);
                MainMenuUICtrl.instance.UpdateCarInfo();
                MessageBoxCtrl.ShowUp("恭喜你，获得混沌！", null);
            }
            else
            {
                // If the car is already owned, 50 diamonds are saved instead, and the shop
                // refreshes its display when the message closes.
                UIManager.instance.playerInfo.diamond += 50;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MessageBoxCtrl.ShowUp("你已经拥有该车辆，所得车辆自动转化为50钻石！", ShopUI.instance.UpdateUIFortuneInfo);
            }
        }



        // Same flow as id 15, applied to car 16.
        if (equipmentId == 16)
        {
            if (LocalDataService.GetDyCarInfoByStId(16) == null)
            {
                StCarInfo stCarInfo = LocalDataService.GetStCarInfoById(16);
                DyCarInfo dyCarInfo = new DyCarInfo();
                dyCarInfo.id = LocalDataService.GetAllDyCarInfo().Length + 1;
                dyCarInfo.st_id = stCarInfo.id;
                dyCarInfo.speed = stCarInfo.speed;
                dyCarInfo.turto = stCarInfo.turto;
                dyCarInfo.smart = stCarInfo.smart;
                dyCarInfo.power = stCarInfo.power;
                dyCarInfo.mana = stCarInfo.mana;
                dyCarInfo.hp = stCarInfo.hp;
                dyCarInfo.color = 0;
                LocalDataService.InsertDyCarInfo(dyCarInfo);
                MainMenuUICtrl.instance.UpdateCarInfo();
                MessageBoxCtrl.ShowUp("恭喜你，获得传奇！", null);
            }
            else
            {
                UIManager.instance.playerInfo.diamond += 50;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                MessageBoxCtrl.ShowUp("你已经拥有该车辆，所得车辆自动转化为50钻石！", ShopUI.instance.UpdateUIFortuneInfo);
            }
        }



        // Runs after both checks, including when neither id matched.
        Close();
    }


}
