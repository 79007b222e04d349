using UnityEngine;

/// <summary>
/// Plays the clips in Resources/Audios on objects named after the clip, as Openning.OpenBGM and
/// SpeedSoundManager do. Sounds follow UIManager.SoundLock and music UIManager.MusicLock (true
/// means on). In the race scene (4) sounds go under GameManager's audio root, where
/// DisableGameAudios mutes them at the finish.
/// </summary>
public static class GameAudioManager
{
    /// <summary>
    /// A sound played once; its object goes when the clip ends.
    /// </summary>
    public static void PlayAudio(string name)
    {
        if (UIManager.SoundLock)
        {
            PlayOnce(name);
        }
    }

    /// <summary>
    /// Music. The first music of a race is its background (GameManager.gamebgm): it loops at half
    /// volume outside the audio root, so it plays on past the finish (MainGameUICtrl turns it down
    /// for the result jingle) and through the Loading scene, which ends it. Later music plays once
    /// over it.
    /// </summary>
    public static void PlayBGM(string name)
    {
        if (Application.loadedLevel == 4 && GameManager.gamebgm == null)
        {
            AudioSource bgm = NewSource(name, UIManager.MusicLock);
            bgm.volume = 0.5f;
            bgm.loop = true;
            bgm.Play();
            GameManager.gamebgm = bgm.gameObject;
            Object.DontDestroyOnLoad(GameManager.gamebgm);
        }
        else if (UIManager.MusicLock)
        {
            PlayOnce(name);
        }
    }

    /// <summary>
    /// A looping sound; the caller keeps the object and destroys it to stop it. It is made even
    /// with sounds off, muted, since callers hold on to it.
    /// </summary>
    public static GameObject PlayLoopBGM(string name)
    {
        AudioSource source = NewSource(name, UIManager.SoundLock);
        PutUnderAudioRoot(source.gameObject);
        source.loop = true;
        source.Play();
        return source.gameObject;
    }

    private static void PlayOnce(string name)
    {
        AudioSource source = NewSource(name, true);
        PutUnderAudioRoot(source.gameObject);
        source.Play();
        Object.Destroy(source.gameObject, source.clip.length);
    }

    private static AudioSource NewSource(string name, bool on)
    {
        GameObject go = new GameObject(name);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>(string.Format("Audios/{0}", name));
        source.playOnAwake = false;
        source.mute = !on;
        return source;
    }

    private static void PutUnderAudioRoot(GameObject go)
    {
        if (Application.loadedLevel == 4)
        {
            go.transform.parent = GameManager.instance["audioroot"].target.transform;
        }
    }
}
