/*
 * Drives the menu scene. Awake records the screen size and scales the UI root against a 1280x720
 * layout; Start loads the player record, applies the sound settings and opens either the main menu
 * or role selection. It also keeps the stamina value sp: offline minutes are added once at start,
 * a coroutine adds one point every 120 seconds, and the current time is stored on quit or destroy
 * so the next start can measure the gap. It holds panel switching and shared NGUI tween helpers
 * that remove their tween component when done, and other classes reach it through the static
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MivaVio;

public class UIManager : GameCtrlBase 
{
    /// <summary>
    /// Set in both Awake and Start; WebService reads playerInfo and ui through it.
    /// </summary>
    public static UIManager instance;

    /// <summary>
    /// Holds the named panels that GetPanelByName searches; Start clears it.
    /// </summary>
    public static List<GameObject> panels = new List<GameObject>();
    public static GameObject curPanel;

	public static float screenwidth = 0.0f;
	public static float screenheight = 0.0f;

    /// <summary>
    /// Invoked by the MusicLock setter after every assignment.
    /// </summary>
    public static Action OnMusicLockChange = null;

    public PlayerInfo playerInfo;

    public GameObject ui;

    private DateTime spTime;

    /// <summary>
    /// Seconds left until the next stamina point. Starting at 60 makes the first point arrive after
    /// one minute; later points come every 120 seconds.
    /// </summary>
    private int rewardTime = 60;
    /// <summary>
    /// Holds the count of whole offline minutes that UpdateSpTime computes.
    /// </summary>
    private int rewardSp = 60;

    /// <summary>
    /// The backing field is public, so writing musicLock directly skips OnMusicLockChange.
    /// </summary>
    public static bool musicLock = false;
    public static bool MusicLock
    {
        set
        {
            musicLock = value;
            if (OnMusicLockChange != null)
            {
                OnMusicLockChange();
            }
        }
        get
        {
            return musicLock;
        }
    }

    public static bool soundLock = false;
    /// <summary>
    /// Unlike MusicLock, setting this raises no event.
    /// </summary>
    public static bool SoundLock
    {
        set
        {
            soundLock = value;
        }
        get
        {
            return soundLock;
        }
    }

    void Awake()
    {
		instance = this;
		
		screenwidth = Screen.width;
		screenheight = Screen.height;
		
    	// Depends on screenwidth and screenheight, which are set just above.
    	AdaptUI();
    }

	// Use this for initialization
	void Start () 
    {      
        instance = this;

        playerInfo = LocalDataService.GetPlayerInfo();

        // Assigning through the properties lets listeners of OnMusicLockChange react to the stored
        // setting.
        MusicLock = playerInfo.music;
        SoundLock = playerInfo.sound;
        
        panels.Clear();

        MessageBoxCtrl.parent = ui;

        // A roleid of -1 opens role selection; any other value opens the main menu.
        if (playerInfo.roleid != -1)
        {
            MainMenuUICtrl.OpenMainMenuUICtrl(this["2DUI"].target.gameObject);
        }
        else
        {
            SelectRoleUICtrl.OpenSelectRoleUICtrl(this["2DUI"].target.gameObject);
        }

        UpdateSpTime();
	}
    /// <summary>
    /// 更新精力计时
    /// </summary>
    void UpdateSpTime()
    {
        // An empty sptime counts as no elapsed time, so no points are added.
        if(!playerInfo.sptime.Equals(string.Empty))
        {
            // sptime is written with DateTime.Now.ToString() in OnApplicationQuit and OnDestroy
            // and parsed back here, both using the current culture.
            spTime = Convert.ToDateTime(playerInfo.sptime);
        }
        else
        {
            spTime = DateTime.Now;
        }
        // One point for each whole minute offline. For example, 2h10m gives 130.
        rewardSp = (int)DateTime.Now.Subtract(spTime).TotalMinutes;
        // Nothing is added when sp is already 99 or more, or when the gap is under a minute. A sum
        // over 99 stops at 99: sp 90 with 130 minutes gives 99.
        if (rewardSp > 0 && playerInfo.sp < 99)
        {
            if (rewardSp + playerInfo.sp > 99)
            {
                // In this branch the capped value stays in memory; it reaches storage with the
                // next UpdatePlayerInfo call in UpdateUISp, OnApplicationQuit or OnDestroy.
                playerInfo.sp = 99;
            }
            else
            {
                playerInfo.sp += rewardSp;
                LocalDataService.UpdatePlayerInfo(playerInfo);
                // Reloads the record, so playerInfo now refers to the object returned after the
                // save.
                playerInfo = LocalDataService.GetPlayerInfo();
            }
        }
        StartCoroutine(WaitOneSecond());
    }
    IEnumerator WaitOneSecond()
    {
        while (true)
        {
            // When the countdown reaches zero, the point is granted without a yield and the next
            // pass waits again. The loop has no exit, so it runs until the coroutine stops or its
            // object is destroyed.
            if (rewardTime <= 0)
            {
                rewardTime = 120;
                UpdateUISp();
            }
            else
            {
                yield return new WaitForSeconds(1);
                rewardTime--;
            }
        }
        
    }
    /// <summary>
    /// 更新UI精力计时
    /// </summary>
    public void UpdateUISp()
    {
        // A value of 999 is left untouched and triggers no save and no refresh.
        if (playerInfo.sp != 999)
        {
            playerInfo.sp += 1;
            if (playerInfo.sp >= 99)
            {
                playerInfo.sp = 99;
            }
            LocalDataService.UpdatePlayerInfo(playerInfo);
            // Each of these UIs is refreshed only if its instance exists.
            if (MainMenuUICtrl.instance != null)
            {
                MainMenuUICtrl.instance.UpdateUIFortuneInfo();
            }

            if (MainMapUICtrl.instance != null)
            {
                MainMapUICtrl.instance.UpdateUIFortuneInfo();
            }

            if (MainConfigureUI.instance != null)
            {
                MainConfigureUI.instance.UpdateUIFortuneInfo();
            }
        }
    }
    void OnApplicationQuit()
    {
        if (instance != null && playerInfo != null)
        {
            // Stores the time of leaving so UpdateSpTime can count offline minutes at the next
            // start.
            playerInfo.sptime = DateTime.Now.ToString();
            LocalDataService.UpdatePlayerInfo(playerInfo);
        }
    }
    void OnDestroy()
    {
        if (instance != null && playerInfo != null)
        {
            playerInfo.sptime = DateTime.Now.ToString();
            LocalDataService.UpdatePlayerInfo(playerInfo);
        }
    }

     /// <summary>
    /// 切换面板
    /// </summary>
    /// <param name="curPanel"></param>
    /// <param name="newPanelName"></param>
    /// <param name="action"></param>
    public void ChangePanel(GameObject curPanel, string newPanelName, Action action = null)
    {
        // The parameter curPanel hides the static field, which is why the last line qualifies it
        // with UIManager. The panel passed in must carry a GameCtrlBase.
        curPanel.GetComponent<GameCtrlBase>().Dismiss();

        GameObject obj = GetPanelByName(newPanelName);

        // A panel already in panels moves to the origin with a zero-length tween, and action runs
        // when that tween finishes. A panel not yet in the list is opened by name, and action goes
        // unused on that path.
        if (obj == null)
            OpenPanelByName(newPanelName);
        else
            PanelTweenPosition(obj,0, obj.transform.localPosition, Vector3.zero, action);

        // Receives the lookup result, so it is null when the panel was opened fresh in this call.
        UIManager.curPanel = obj;
    }

    /// <summary>
    /// 根据名字获取panel对象
    /// </summary>
    /// <returns>The panel by name.</returns>
    /// <param name="name">Name.</param>
    public GameObject GetPanelByName(string name)
    {
        // Matches names exactly and case-sensitively; the first match wins, and null is returned
        // when none match.
        foreach (GameObject panel in panels)
            if (panel.name.Equals(name))
                return panel;

        return null;
    }

    /// <summary>
    /// 根据panel name打开panel对象
    /// </summary>
    /// <param name="name">Name.</param>
    public void OpenPanelByName(string name)
    {
        // The cases are exact names, including their differing capitalisation. The 3D panel opens
        // under the "3DUI" root and the others under "2DUI"; any other name opens nothing.
        switch (name)
        {
            case "SelectRoleUIpanel":
                SelectRoleUICtrl.OpenSelectRoleUICtrl(this["2DUI"].target.gameObject);
                break;

            case "MainMenuUIPanel":
                MainMenuUICtrl.OpenMainMenuUICtrl(this["2DUI"].target.gameObject);
                break;

            case "MainMenu3DUIPanel":
                MainMenu3DUICtrl.OpenMainMenu3DUICtrl(this["3DUI"].target.gameObject);
                break;

            case "MainConfigureUIpanel":
                MainConfigureUI.OpenMainConfigureUICtrl(this["2DUI"].target.gameObject);
                break;
        }
    }

    /// <summary>
    /// panel的TweenPosition动画
    /// </summary>
    public static void PanelTweenPosition(GameObject panel, float time, Vector3 from, Vector3 to, Action action = null)
    {
        // UITweener.Begin attaches the tween to panel. The finish callback removes that component,
        // so each call starts from a fresh TweenPosition.
        TweenPosition tweenPosition = UITweener.Begin<TweenPosition>(panel, time);
        tweenPosition.from =  from;
        tweenPosition.to = to;
        tweenPosition.AddOnFinished(() =>
        {
            if(action != null)
            {
                action();
            }
            Destroy(panel.GetComponent<TweenPosition>());
        });
    }
    
    /// <summary>
    /// panel的TweenAlpha动画
    /// </summary>
    public static void PanelTweenAlpha(GameObject panel, float time, float delay, float from, float to, Action action)
    {
        TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(panel, time);
        tweenAlpha.from = from;
        tweenAlpha.to = to;
        // delay postpones the start of the fade by that many seconds.
        tweenAlpha.delay = delay;

        tweenAlpha.AddOnFinished(() => 
        {
            if (action != null)
            {
                action();
            }
            Destroy(panel.GetComponent<TweenAlpha>());
        });
    }

    /// <summary>
    /// panel的TweenScale动画
    /// </summary>
    public static void PanelTweenScale(GameObject panel, float time, Vector3 from, Vector3 to, Action action)
    {
        TweenScale tweenScale = UITweener.Begin<TweenScale>(panel, time);
        tweenScale.from = from;
        tweenScale.to = to;
        tweenScale.AddOnFinished(() =>
            {
                if (action != null)
                {
                    action();
                }
                Destroy(panel.GetComponent<TweenScale>());
            });
    }

    public IEnumerator CutoverBg()
    {
        // Fades the screenAnim overlay in over 0.1 s, waits 0.1 s, then fades it out, which gives
        // a short flash over the screen.
        PanelTweenAlpha(this["screenAnim"].target.gameObject, 0.1f, 0, 0, 1, null);
        yield return new WaitForSeconds(0.1f);
        PanelTweenAlpha(this["screenAnim"].target.gameObject, 0.1f, 0, 1, 0, null);
    }
    public void AdaptUI()
    {
    	// Scales each axis against a 1280x720 layout: 1920x1080 gives (1.5, 1.5, 1), while
    	// 1024x768 gives (0.8, 1.067, 1), which stretches the UI unevenly.
    	ui.transform.localScale = new Vector3(screenwidth / 1280, screenheight / 720, 1);
    }
}
