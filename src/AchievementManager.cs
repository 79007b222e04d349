/*
 * Builds and runs the achievement panel. It loads every achievement from local storage, counts the
 * completed ones, fills a level grid with the first 21 entries and a general grid with the rest,
 * then picks which tab to show. The static UpdateAchievementState records progress and adds newly
 * completed achievements to completedAchievements. OpenAchievementBox later shows that queue one
 * box at a time, using index as its cursor. The top bar mirrors the player's stamina, coins and
 * diamonds, and purchase boxes refresh it through the UpdateTopUI callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : GameCtrlBase
{
    public static AchievementManager instance;
    public static Achievement[] achievements;
    /// <summary>
    /// True while the level tab is visible; SwtichAchievements flips it.
    /// </summary>
    private bool isLevel;
    /// <summary>
    /// Set once Init has chosen the level tab from the completed queue; if it is still false after
    /// the scan, the general tab is chosen.
    /// </summary>
    private bool firstPanel;

    /// <summary>
    /// Achievements completed since the queue was last cleared, in completion order;
    /// UpdateAchievementState adds entries only when they first complete.
    /// </summary>
    public static List<Achievement> completedAchievements = new List<Achievement>();
    /// <summary>
    /// Cursor into completedAchievements for OpenAchievementBox; it is reset to 0 whenever the
    /// queue is cleared.
    /// </summary>
    public static int index = 0;
    public static bool isEnterByButton = false;

    /// <summary>
    /// Instantiates the prefab under _parent, stores _onClose for the base class and runs Init, so
    /// the returned panel is already populated.
    /// </summary>
    public static GameObject OpenAchievementPanel(GameObject _parent, Action _onClose)
    {
        GameObject panel = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementPanel"));
        panel.name = "AchievementPanel";
        AchievementManager ctrl = panel.GetComponent<AchievementManager>();
        ctrl.onClose = _onClose;
        ctrl.Init();
        return panel;
    }

    protected override void Init()
    {
        instance = this;
        achievements = LocalDataService.GetAllAchievements();
        // The point count and both grids read the achievements array loaded just above, so that
        // load must come first.
        CalcAchievementPoint();
        ShowLevelAchievements();
        ShowNormalAchievements();
        UpdateTopUI();    
        
        // When opened by something other than the button, the tab follows what was just completed:
        // any completed id of 21 or lower shows the level tab, otherwise the general tab.
        if (!isEnterByButton)
        {
            foreach (Achievement achievement in completedAchievements)
            {
                if (achievement.id <= 21)
                {
                    isLevel = true;
                    firstPanel = true;
                    this["levelachievements"].Set(true);
                    this["normalachievements"].Set(false);
                    break;
                }
            }
            if (!firstPanel)
            {
                isLevel = false;
                firstPanel = true;
                this["levelachievements"].Set(false);
                this["normalachievements"].Set(true);
                // Moves the tab highlight to the general tab's position; the level tab uses x =
                // -543 in SwtichAchievements.
                this["selected"].Set(new Vector3(-383, 235, 0));
            }
        }
        else
        {
            // Opened by the button: the level tab is always shown, and the highlight keeps its
            // prefab position.
            isLevel = true;
            this["levelachievements"].Set(true);
            this["normalachievements"].Set(false);
        }


        // The queue is cleared after the tab choice has read it, so achievements completed before
        // the panel opened produce no boxes afterwards.
        index = 0;
        completedAchievements.Clear();
        base.Init();
    }

    private void CalcAchievementPoint()
    {
        // One point per completed achievement: 5 complete out of 40 shows 5.
        int point = 0;
        foreach (var item in achievements)
        {
            if (item.iscomplete)
            {
                point++;
            }
        }
        this["point"].Set(point);
    }

    private void ShowLevelAchievements()
    {
        // Indices 0 to 20 hold ids 1 to 21, following the id-1 indexing in UpdateAchievementState;
        // the array needs at least 21 entries.
        for (int i = 0; i < 21; i++)
        {
            AchievementChild.OpenAchievementChild(this["levelachievements"].target.gameObject, achievements[i], UpdateTopUI);
        }
        this["levelachievements"].target.GetComponent<UIGrid>().Reposition();
    }

    private void ShowNormalAchievements()
    {
        for (int i = 21; i < achievements.Length; i++)
        {
            AchievementChild.OpenAchievementChild(this["normalachievements"].target.gameObject, achievements[i], UpdateTopUI);
        }
        this["normalachievements"].target.GetComponent<UIGrid>().Reposition();
    }

    public void SwtichAchievements(GameObject go)
    {
        GameAudioManager.PlayAudio("ui_button");
        // && binds tighter than ||, so the tabs switch only when "0" (level) is clicked while the
        // general tab shows, or "1" (general) while the level tab shows.
        if (go.name.Equals("0") && isLevel == false || go.name.Equals("1") && isLevel == true)
        {
            isLevel = !isLevel;
            this["levelachievements"].Set(isLevel);
            this["normalachievements"].Set(!isLevel);
            this["selected"].Set(isLevel ? new Vector3(-543, 235, 0) : new Vector3(-383, 235, 0));
        }
    }

    /// <summary>
    /// Expects a 1-based id; achievements[id - 1] is the entry. Entries that are already complete
    /// are left untouched, so an achievement is never queued twice.
    /// </summary>
    public static void UpdateAchievementState(int id, int num)
    {
        // Reloads from storage so this static call works whether or not the panel is open.
        achievements = LocalDataService.GetAllAchievements();
        if (achievements[id - 1].iscomplete)
        {
            return;
        }

        // These ids take num as an absolute progress value, and all other ids add num to the
        // stored progress.
        if (id <= 21 || id==22 || id==24 ||id==28||id==31 ||id ==32||id==23
            ||id==33|| id==34 || id==37||id==38|| id == 39 )
        {
            achievements[id-1].num = num;
        }
        else
        {
            achievements[id - 1].num += num;
        }
        
        // Progress is clamped to totalnum. Example: id 25 with 8 of 10 and num 3 gives 11, which
        // is stored as 10, marked complete and queued.
        if (achievements[id-1].num >= achievements[id-1].totalnum)
        {
            achievements[id - 1].num = achievements[id - 1].totalnum;
            achievements[id - 1].iscomplete = true;
            completedAchievements.Add(achievements[id-1]);
        }

        LocalDataService.UpdateAchievement(achievements[id-1]);
    }
    
    public void UpdateTopUI()
    {
        // 999 is treated as the stamina cap: the text shows MAX and the total label is hidden.
        if (UIManager.instance.playerInfo.sp == 999)
        {
            this["sp"].Set("MAX");
            this["totalsp"].Set(false);
        }
        else
        {
            this["sp"].Set(UIManager.instance.playerInfo.sp.ToString());
        }
        this["coin"].Set(UIManager.instance.playerInfo.money.ToString());
        this["diamond"].Set(UIManager.instance.playerInfo.diamond.ToString());
    }
    
    /// <summary>
    /// Each box receives this method as its close callback, so closing one box opens the next. With
    /// two queued entries, the first call shows entry 0 with the callback. The second call sees
    /// index reach 2, clears the queue and shows entry 1 with no callback. If the queue is empty,
    /// nothing happens.
    /// </summary>
    public static void OpenAchievementBox()
    {
        if (index != completedAchievements.Count)
        {
            Achievement achievement = completedAchievements[index];
            index++;
            if (index != completedAchievements.Count)
                AchievementBox.OpenAchievementBox(UIManager.instance.ui, OpenAchievementBox, achievement);
            else
            {
                index = 0;
                completedAchievements.Clear();
                AchievementBox.OpenAchievementBox(UIManager.instance.ui, null, achievement);
            }
        }
    }

    public void OpenGift1Box()
    {
        // Gift 1 opens only below the stamina cap; at 999 a message is shown instead.
        if (UIManager.instance.playerInfo.sp != 999)
        {
            PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 1, UpdateTopUI);
        }
        else
        {
            MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
        }
    }

    public void OpenGift2Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 2, UpdateTopUI);
    }

    public void OpenGift3Box()
    {
        PurchaseBoxCtrl.OpenPurchaseBoxCtrl(UIManager.instance.ui, 3, UpdateTopUI);
    }

    public override void Close()
    {
        // Resets the flag so the next opening that does not come from the button chooses its tab
        // from completed achievements.
        isEnterByButton = false;
        base.Close();
    }
}
