/*
 * Shows a popup for one achievement. The static OpenAchievementBox instantiates the prefab under a
 * parent, stores the close callback and the achievement, then calls Init. Init plays a sound, sets
 * the shared isShow flag and starts a coroutine that reveals the title, content, button and
 * firework in timed steps. OpenAchievementUI opens the achievement screen and closes the popup,
 * and Close clears isShow again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementBox : GameCtrlBase
{
    /// <summary>
    /// Static, so it is shared by every popup: it is true from Init until Close, so other code can
    /// check whether a popup is up.
    /// </summary>
    public static bool isShow = false;
    private Achievement achievement;
    public static GameObject OpenAchievementBox(GameObject _parent, Action _onClose, Achievement _achievement)
    {
        GameObject obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementBox"));
        obj.name = "AchievementBox";
        AchievementBox ctrl = obj.GetComponent<AchievementBox>();
        ctrl.onClose = _onClose;
        // The achievement must be assigned before Init, because the coroutine that Init starts
        // reads achievement.content.
        ctrl.achievement = _achievement;
        ctrl.Init();
        return obj;
    }
    protected override void Init()
    {
        GameAudioManager.PlayAudio("ui_result");
        isShow = true;
        StartCoroutine(UIAnim());
        base.Init();
    }

    private IEnumerator UIAnim()
    {
        yield return new WaitForSeconds(0.2f);
        this["title"].Set(true);
        // The flash length is half the label width plus 20, so a 200-wide label gives 120.
        FlashCtrl.OpenFlash(this["title"].target.gameObject, 20f+(this["title"].target.GetComponent<UILabel>().width / 2), 1f, FlashCtrl.FlashType.center);
        yield return new WaitForSeconds(0.15f);
        this["content"].Set(true);
        this["content"].target.GetComponent<UILabel>().text = achievement.content;
        FlashCtrl.OpenFlash(this["content"].target.gameObject, 20f + (this["content"].target.GetComponent<UILabel>().width / 2), 1f, FlashCtrl.FlashType.center);
        yield return new WaitForSeconds(0.15f);
        this["button"].Set(true);
        this["firework"].Set(true);
    }

    public void OpenAchievementUI()
    {
        // Ids up to 21 are the star-rated entries, the same split AchievementChild uses, and the
        // flag is set before the screen is opened.
        if(achievement.id <= 21)
        {
            AchievementManager.isEnterByButton = true;
        }
        else
        {
            AchievementManager.isEnterByButton = false;
        }
        MainMenuUICtrl.instance.OpenAchievementUI();
        Close();
    }

    public override void Close()
    {
        isShow = false;
        base.Close();
    }
}
