/*
 * Builds one row of the achievement list. The static factory instantiates the prefab, names it by
 * claim state and id, stores the achievement and a gain callback, then calls Init. Init fills in
 * stars or a progress bar, the reward icon and the claim button. Only a complete, unclaimed row
 * gets a click handler. That handler runs GainReward, which marks the achievement claimed, applies
 * the reward to the player data, saves both and calls the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementChild:GameCtrlBase
{
    private Achievement achievement;
    private Action onGain;
    public static GameObject OpenAchievementChild(GameObject _parent, Achievement _achievement, Action _onGain)
    {
        GameObject obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainMenuUI/AchievementChild"));
        // The name is a state digit (0 claimable, 2 claimed, 1 anything else) followed by a
        // two-digit id, so a claimable id 7 gives "007AchievementChild" and a claimed id 15 gives
        // "215AchievementChild".
        if(_achievement.iscomplete && !_achievement.isgain)
        {
            if (_achievement.id < 10)
            {
                obj.name = "00" + _achievement.id + "AchievementChild";
            }
            else
            {
                obj.name = "0" + _achievement.id + "AchievementChild";
            }
        }
        else if(_achievement.iscomplete && _achievement.isgain)
        {
            if (_achievement.id < 10)
            {
                obj.name = "20" + _achievement.id + "AchievementChild";
            }
            else
            {
                obj.name = "2" + _achievement.id + "AchievementChild";
            }
        }
        else
        {
            if (_achievement.id < 10)
            {
                obj.name = "10" + _achievement.id + "AchievementChild";
            }
            else
            {
                obj.name = "1" + _achievement.id + "AchievementChild";
            }
        }

        // Both fields must be set before Init, which reads them.
        AchievementChild ctrl = obj.GetComponent<AchievementChild>();
        ctrl.achievement = _achievement;
        ctrl.onGain = _onGain;
        ctrl.Init();

        return obj;
    }

    protected override void Init()
    {
        // Ids up to 21 show stars and use the levelachievements scroll view, while higher ids show
        // a num/totalnum bar and use normalachievements. The bg toggle follows id parity, inverted
        // between the two groups.
        if (achievement.id <= 21)
        {
            this["bg"].Set(achievement.id % 2 == 0);
            this["stars"].Set(true);
            UISprite[] sprites = this["stars"].target.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sprites.Length; i++)
            {
                // The first num sprites are lit: with num 2 and three sprites the result is star1,
                // star1, star0.
                if (i < achievement.num)
                {
                    sprites[i].spriteName = "Square_star1";
                }
                else
                {
                    sprites[i].spriteName = "Square_star0";
                }
            }
            this["scroll"].Set(AchievementManager.instance["levelachievements"].target.GetComponent<UIScrollView>());
        }
        else
        {
            this["bg"].Set(achievement.id % 2 != 0);
            this["progress"].Set(true);
            // This is float division, so num 3 of totalnum 5 fills 0.6, and a totalnum of 0 gives
            // Infinity or NaN instead of throwing.
            this["progressfg"].Set((float)achievement.num / (float)achievement.totalnum);
            this["progresslabel"].Set(achievement.num + "/" + achievement.totalnum);
            this["scroll"].Set(AchievementManager.instance["normalachievements"].target.GetComponent<UIScrollView>());
        }
        this["title"].Set(achievement.content);
        this["title"].target.GetComponent<UILabel>().color = (achievement.isgain) ? Color.green : Color.white;
        this["light"].Set(achievement.iscomplete && !achievement.isgain);
        // A rewardtype other than sp, diamond or car leaves the icon as the prefab has it.
        switch(achievement.rewardtype)
        {
            case "sp":
                this["icon"].Set("tili");
                // Sizes are fixed per icon, while car icons take their sprite's native size.
                this["icon"].target.GetComponent<UISprite>().width = 58;
                this["icon"].target.GetComponent<UISprite>().height = 70;
                break;
            case "diamond":
                this["icon"].Set("diamond");
                this["icon"].target.GetComponent<UISprite>().width = 79;
                this["icon"].target.GetComponent<UISprite>().height = 58;
                break;
            case "car":
                this["icon"].Set("car_soul" + achievement.rewardid);
                this["icon"].target.GetComponent<UISprite>().MakePixelPerfect();
                break;
        }
        this["name"].Set(achievement.rewardcontent);
        this["num"].Set("x" + achievement.rewardnum);
        this["gainlabel"].Set(!achievement.iscomplete ? "进行中" : (achievement.isgain ? "已领取" : "领取"));
        this["gainbg"].Set(!achievement.iscomplete ? Color.gray : (achievement.isgain ? Color.yellow : Color.green));
        // Only a complete, unclaimed row gets a handler; every other row passes null to the
        // button.
        this["gainbtn"].Set(achievement.iscomplete && !achievement.isgain ? new List<EventDelegate> { new EventDelegate(() => GainReward()) } : null);
        base.Init();
    }

    //领取奖励
    private void GainReward()
    {
        // The UI switches to the same look Init gives a claimed row before any reward is applied.
        achievement.isgain = true;
        this["title"].target.GetComponent<UILabel>().color = Color.green;
        this["light"].Set(false);
        this["gainlabel"].Set("已领取");
        this["gainbg"].Set(Color.yellow);
        this["gainbtn"].Set(null);
        switch(achievement.rewardtype)
        {
            case "sp":
                // An sp of 999 is shown as MAX elsewhere and is left unchanged here. Any other
                // value gets the reward capped at 99, so 95 plus 10 gives 99.
                if (UIManager.instance.playerInfo.sp != 999)
                {
                    UIManager.instance.playerInfo.sp = (UIManager.instance.playerInfo.sp + achievement.rewardnum >= 99) ? 99 : UIManager.instance.playerInfo.sp + achievement.rewardnum;
                    LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                    
                }
                break;
            case "diamond":
                UIManager.instance.playerInfo.diamond += achievement.rewardnum;
                LocalDataService.UpdatePlayerInfo(UIManager.instance.playerInfo);
                break;
            case "car":
                // 车魂加到该车的魂配件上
                ComponentInfo soul = LocalDataService.GetObjectComponentInfoBycarStId(achievement.rewardid);
                LocalDataService.UpdateComponentInfoById(soul.id, soul.num + achievement.rewardnum);
                break;
        }
        //弹出对话框提示
        MessageBoxCtrl.ShowUp(string.Format("恭喜你，获得{0}！", achievement.rewardcontent), null);
        // The achievement, now flagged isgain, is saved after the player data. Then onGain is
        // invoked, which must be non-null.
        LocalDataService.UpdateAchievement(achievement);
        onGain();
        
    }
}
