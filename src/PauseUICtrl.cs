/*
 * Drives the pause panel. OpenPauseUICtrl instantiates it, stores the close, back and reload
 * callbacks and runs Init, which registers the static instance and fills in the current level's
 * title, place, targets and reward. Showing and hiding move the panel on or off screen, and hiding
 * also calls the close callback. Returning to the menu and reloading the level play a click and
 * then hand control to their callbacks; reloading first charges stamina.
 */
using System;
using UnityEngine;

public class PauseUICtrl : GameCtrlBase
{
    public static PauseUICtrl instance;

    StMapInfo stMapInfo;

    Action OnClose;
    Action OnBack;
    Action OnReload;

    public static GameObject OpenPauseUICtrl(GameObject parent, Action _onClose, Action _onBack, Action _onReload)
    {
        GameObject ui = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/PauseUIPanel"));
        ui.name = "PauseUICtrl";
        PauseUICtrl ctrl = ui.GetComponent<PauseUICtrl>();
        ctrl.OnClose = _onClose;
        ctrl.OnBack = _onBack;
        ctrl.OnReload = _onReload;
        ctrl.Init();
        return ui;
    }

    public static void ShowPauseUICtrl()
    {
        instance.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void HidePauseUICtrl()
    {
        GameAudioManager.PlayAudio("ui_button");//播放音效
        // The panel is hidden by moving it 2000 units to the side rather than deactivating it, so
        // ShowPauseUICtrl can bring it back through the static instance.
        instance.transform.localPosition = new Vector3(2000, 0, 0);
        OnClose();
    }

    protected override void Init()
    {
        // The static instance must be set here, since ShowPauseUICtrl and HidePauseUICtrl both go
        // through it.
        PauseUICtrl.instance = this;
        OpenLevelInfo();
        base.Init();
    }

    public void OpenLevelInfo()
    {
        GameAudioManager.PlayAudio("ui_select_map");//播放地图按钮声音
        // id - 1 is computed before the string join, so id 5 with title T shows as 4.T.
        this["levelname"].Set(GameManager.stMapInfo.id - 1 + "." + GameManager.stMapInfo.title);
        this["levelpos"].Set(GameManager.stMapInfo.cityname);
        this["target"].Set(GameManager.stMapInfo.target);
        // KnockOut levels show the raw target value; other types put a clear-time label before it.
        this["target1"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target1.ToString() : "通关时间:  " + GameManager.stMapInfo.target1.ToString());
        this["target2"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target2.ToString() : "通关时间:  " + GameManager.stMapInfo.target2.ToString());
        this["target3"].Set(GameManager.stMapInfo.type.Equals("KnockOut") ? GameManager.stMapInfo.target3.ToString() : "通关时间:  " + GameManager.stMapInfo.target3.ToString());
        this["coin"].Set(GameManager.stMapInfo.rewardmoney);
    }

    public void BackToMenu()
    {
        GameAudioManager.PlayAudio("ui_button");//播放音效
        // The flag is set before OnBack runs, so the callback can see that the menu was reached
        // from pause.
        GameManager.isPauseToMainmenu = true;
        OnBack();
    }

    public void ReloadLevel()
    {
        GameAudioManager.PlayAudio("ui_button");//播放音效
        // Reloading costs the level's vitnum in stamina; a value of 999 passes the check but is
        // never reduced.
        if (UIManager.instance.playerInfo.sp >= GameManager.stMapInfo.vitnum)
        {
            if (UIManager.instance.playerInfo.sp != 999)
            {//玩家体力不等于999
                UIManager.instance.playerInfo.sp -= GameManager.stMapInfo.vitnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
            }
            OnReload();
        }
        else
        {
            // When stamina is short, a purchase box opens, or a message is shown if
            // GameManager.playerInfo.sp is 999.
            if (GameManager.playerInfo.sp != 999)
            {//玩家体力不等于999
                PurchaseBoxCtrl.OpenPurchaseBoxCtrl(GameManager.instance["uiroot"].target.gameObject, 1, null, null);
            }
            else
            {
                MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
            }

        }
    }
}
