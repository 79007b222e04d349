/*
 * Shows a random tip, then loads the scene named by the static LoadingSceneName in the background
 * and activates it once loaded, swapping the background music just before. Callers must set
 * LoadingSceneName before calling EnterLoadingScene.
 */
using UnityEngine;
using System.Collections;

public class Loading : GameCtrlBase
{
    public static string LoadingSceneName = string.Empty;

    private AsyncOperation async;

    private void Start()
    {
        string[] tips = {
                  "敌人太快?来给车辆升个级吧",
                  "新手礼包优惠多多,机会只有一次快来抢购",
                  "释放技能可以帮助你快速超越对手",
                  "你可以通过碰撞来获得技能所需的能量",
                  "可以通过完成成就来获取丰富的奖励",
                  "一键强化可以把车辆从任意等级强化到+9",
                  "混沌和传奇可以通过靠近特定的玩具免费获得"};

        // The integer overload of Random.Range excludes its upper bound, so the index runs from 0
        // to 6 over the seven tips.
        int tipIndex = Random.Range(0, tips.Length);
        this["tips"].Set(string.Format("tips : {0}", tips[tipIndex]));

        StartCoroutine(LoadingScene());
    }

    public static void EnterLoadingScene()
    {
        Application.LoadLevel("Loading");
    }

    IEnumerator LoadingScene()
    {
		GameAudioManager.PlayAudio ("ui_loading");
		async = Application.LoadLevelAsync(LoadingSceneName);
        async.allowSceneActivation = false;

        // While activation is held, Unity stops progress at 0.9, so this loop waits for the load
        // without switching scenes.
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }
        
		if(LoadingSceneName.Equals("MainGame"))
		{
			if (Openning.uibgm != null)
			{
				Destroy(Openning.uibgm);
			}
		}
		else
		{	
			if(Openning.uibgm == null)
			{
				Openning.OpenBGM();
			}
			Destroy(GameManager.gamebgm);
		}


        async.allowSceneActivation = true;
    }

}
