/*
 * Controls the settings panel: a tabbed list, sound and music toggles that are saved with the
 * player info, and buttons that close the panel or call Android activity methods. Buttons pass
 * their names, and every handler reads the single character at index 4 as the tab or button
 * number, so btn_1 gives 1. lastHit holds the current tab. sound and music mirror
 * UIManager.SoundLock and MusicLock, holding 0 when the lock is set and 1 when it is not.
 */
using UnityEngine;
public class SetChild: GameCtrlBase {
    public static SetChild instance;
    private string lastHit;
    private int sound;
    private int music;
    public static GameObject OpenSetChildCtrl(GameObject parent) {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/SetChild"));
        panel.name = "SetChild";
        SetChild ctrl = panel.GetComponent<SetChild>();
        ctrl.Init();
        return panel;
    }
    protected override void Init() {
        instance = this;
        lastHit = "0";
        // Tab 0 starts highlighted in the lighter grey.
        this["btn_0"].target.GetComponent<UISprite>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f);
        this["btns0"].Set(UIManager.SoundLock ? "on" : "off");
        sound =UIManager.SoundLock ? 0 : 1;
        this["btnm1"].Set(UIManager.MusicLock ? "on" : "off");
        music = UIManager.MusicLock ? 0 : 1;
        base.Init();
    }
    public void ChooseItem(string name) {
        GameAudioManager.PlayAudio("ui_confirm");
        // Switching tabs swaps the two buttons' colors and Set values (1 for the old button, 2 for
        // the new one) and shows only the new item panel. Choosing the current tab again skips
        // this block.
        if(name.Substring(4, 1) != lastHit) {//列表显示转换
            this[string.Format("btn_{0}", lastHit)].target.GetComponent<UISprite>().color = new Color(0.15294118f, 0.15294118f, 0.15294118f);
            this[string.Format("btn_{0}", lastHit)].Set(1);
            this[string.Format("btn_{0}", name.Substring(4, 1))].target.GetComponent<UISprite>().color = new Color(0.47058824f, 0.47058824f, 0.47058824f);
            this[string.Format("btn_{0}", name.Substring(4, 1))].Set(2);
            this[string.Format("item{0}", name.Substring(4, 1))].Set(true);
            this[string.Format("item{0}", lastHit)].Set(false);
            lastHit = name.Substring(4, 1);
        }
        // Coming back to tab 0 reads both locks again, so the labels match the current lock state.
        if(name.Substring(4, 1).Equals("0")) {
            this["btns0"].Set(UIManager.SoundLock ? "on" : "off");
            sound = UIManager.SoundLock ? 0 : 1;
            this["btnm1"].Set(UIManager.MusicLock ? "on" : "off");
            music = UIManager.MusicLock ? 0 : 1;
        }
    }
    public void MusciCtr(string name) {
        GameAudioManager.PlayAudio("ui_confirm");
        // A set lock (value 0) is cleared, and a clear one is set. The label shows off when the
        // lock is cleared and on when it is set, and playerInfo gets the same flag.
        switch(name.Substring(4, 1)) {
            case "0"://关闭音效
                if(sound == 0) {
                    sound = 1;
                    this["btns0"].Set("off");
                    UIManager.SoundLock = false;
                    UIManager.instance.playerInfo.sound = false;
                }
                else {
                    sound = 0;
                    this["btns0"].Set("on");
                    UIManager.SoundLock = true;
                    UIManager.instance.playerInfo.sound = true;
                }
                break;

            case "1"://关闭背景音乐
                if(music == 0) {
                    music = 1;
                    this["btnm1"].Set("off");
                    UIManager.MusicLock = false;
                    UIManager.instance.playerInfo.music = false;
                }
                else {
                    music = 0;
                    this["btnm1"].Set("on");
                    UIManager.MusicLock = true;
                    UIManager.instance.playerInfo.music = true;
                }
                break;
        }
        // The save and the volume refresh run after either toggle, and also for an unrecognised
        // name.
        LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
        Openning.UpdateBGMVolume();
    }
    public void ApplicationQuit(string name) {
        GameAudioManager.PlayAudio("ui_confirm");
        switch(name.Substring(4, 1)) {
            case "0"://退出设置界面
                // This destroys the panel's own object directly instead of calling Close.
                Destroy(gameObject);
                break;

            case "1"://退出当前应用
                // Calls ExitGame on the current Unity Android activity through AndroidJavaClass,
                // which works only in the Android player. The using blocks dispose of the Java
                // references.
                using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                    using(var activity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                        activity.Call("ExitGame");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Calls the MoreGames method on the same current activity.
    /// </summary>
    public void MoreGames() {
        using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using(var activity = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                activity.Call("MoreGames");
            }
        }
    }
}
