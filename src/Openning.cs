/*
 * Starts the persistent UI music and preloads the UIGame scene with activation held. Once the load
 * nearly finishes, it reveals the loading, label and btn objects, but switches scenes only when
 * EnterScene is called. The uibgm object survives scene changes, and Loading destroys or rebuilds
 * it.
 */
using UnityEngine;

using System.Collections;

public class Openning : GameCtrlBase
{
public static GameObject uibgm;
	
	public static string SMSMODE = string.Empty;

	private static PlayerInfo playerinfo;

    private AsyncOperation async;

    private void Start()
    {
		OpenBGM();
        StartCoroutine(LoadingMainMenu());
    }

    IEnumerator LoadingMainMenu()
    {
        async = Application.LoadLevelAsync("UIGame");
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }
                   

        this["loading"].Set(true);
        this["label"].Set(true);
        this["btn"].Set(true);
    }

    public void EnterScene()
    {
        // Valid only after Start has begun LoadingMainMenu, which assigns async.
        async.allowSceneActivation = true;
    }

    public static void OpenBGM()
    {
		playerinfo = LocalDataService.GetPlayerInfo ();
		
		uibgm = new GameObject();
		uibgm.name = "ui_bgm";
		AudioSource src = uibgm.AddComponent<AudioSource>();
		src.mute = !playerinfo.music;
		src.volume = 0.5f;
		src.loop = true;
		src.clip = Resources.Load<AudioClip>("Audios/ui_bgm");
		src.playOnAwake = false;
		src.Play();
		DontDestroyOnLoad(uibgm);
    }

    public static void UpdateBGMVolume()
    {
		playerinfo = LocalDataService.GetPlayerInfo ();
		AudioSource src = uibgm.GetComponent<AudioSource>();
		src.mute = !playerinfo.music;
    }
	
	public void MusicControl(string on)
	{
		playerinfo = LocalDataService.GetPlayerInfo ();
		// Only the exact string "true" turns both flags on; any other value turns them off. The
		// playing uibgm source is left as it is.
		if (on.Equals ("true")) 
		{
			playerinfo.music = true;
			playerinfo.sound = true;
		}
		else
		{
			playerinfo.music = false;
			playerinfo.sound = false;
		}
		LocalDataService.UpdatePlayerInfo (playerinfo);
	}
	
	public void SMSCard(string _smsMode)
	{
		SMSMODE = _smsMode;
		Debug.Log (SMSMODE);
	}
}
