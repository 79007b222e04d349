using UnityEngine;

/// <summary>
/// The race tutorial. The player's gameguide is the next step to show: each opening shows that
/// step and moves gameguide on by one, saved at once, so a "Tutorial" trigger named with the new
/// index opens the next step. Tapping closes it.
/// </summary>
public class GameTutorialManager : GameCtrlBase
{
    public static GameObject OpenGameTutorial(GameObject _parent)
    {
        GameObject obj = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/GameTutorial"));
        obj.name = "GameTutorial";
        GameTutorialManager ctrl = obj.GetComponent<GameTutorialManager>();
        ctrl.Init();
        return obj;
    }

    protected override void Init()
    {
        GameAudioManager.PlayAudio("ui_window");
        // For example, gameguide 0 shows the child "step0" and becomes 1.
        this[string.Format("step{0}", GameManager.playerInfo.gameguide)].Set(true);
        GameManager.playerInfo.gameguide++;
        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
        base.Init();
    }
}
