/*
 * Runs the in-race HUD. OpenMainGameUICtrl creates the panel under a parent and calls Init, which
 * sets up every widget for the current map, game type and test-drive flag, then starts the
 * 3-2-1-Go coroutine. That countdown releases the cars, starts the race clock through RecordTime
 * and starts the DriveInfoThread queue; from then on Update refreshes the elapsed-time labels each
 * frame and writes RaceManager.totalTime. Other game code pushes values in through the Show*
 * methods, while button callbacks spend items or power points and pause the game by flipping
 * isPause and Time.timeScale together. The static lists driveInfos and glasses are shared with
 * popup objects and are recreated in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MainGameUICtrl : GameCtrlBase
{
	/// <summary>
	/// Init resets this to false; nothing else in this class reads it.
	/// </summary>
	public static bool isShown = false;
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened HUD; ShowGameHp, the skill
	/// callbacks and ShowKnockOutTarget go through it rather than through this.
	/// </summary>
	public static MainGameUICtrl instance;

	/// <summary>
	/// Queue of info popups that DriveInfoThread plays head-first. It is static so other classes
	/// can append to it, and Awake replaces it so entries left from an earlier scene are dropped.
	/// </summary>
	public static List<DriveInfo> driveInfos = new List<DriveInfo>();
	/// <summary>
	/// Cracked-glass overlays currently on screen. Its count caps new overlays at three in
	/// ShowGameHp, and GlassThread closes them all once the count stops changing.
	/// </summary>
	public static List<GlassCtrl> glasses = new List<GlassCtrl>();

	/// <summary>
	/// Last values shown on the HUD, kept static so SetUpResultData and other code can read them
	/// without a reference to the panel.
	/// </summary>
	public static int rank;
	public static int speed;

	/// <summary>
	/// Fill of the current energy bar, from 0 to 1; each time it passes 1, ShowGameEnergybar turns
	/// the overflow into one power point.
	/// </summary>
	float energy;
	GameObject parent;
	/// <summary>
	/// The pause panel. Pause creates it on first use and only re-shows it afterwards; Init clears
	/// it.
	/// </summary>
	GameObject pause;
	/// <summary>
	/// Most callers toggle this rather than set it, so every toggle must be matched by a later one
	/// or Time.timeScale is left at the wrong value.
	/// </summary>
	public bool isPause = false;

	public enum TipsType
	{
		police,
		truck,
		taxi,
		bus,
		ai,
		wall,
		speedup,
		drift
	}

	/// <summary>
	/// Read from the labels at start-up, then set to red when a countdown enters its last five
	/// seconds, so the red colour and pulse tween are applied only once per label.
	/// </summary>
	public Color curTimeColor;
	public Color knockoutTimeColor;
	public Color timeColor;

	public Vector3 coinTextPos;

	/// <summary>
	/// HP passed to the previous ShowGameHp call. It is zero before the first call, which keeps the
	/// starting value from spawning a glass overlay.
	/// </summary>
	int tempHp;
	int damage;
	bool isHpLosing;

	/// <summary>
	/// Time.time at the moment RecordTime started the race clock; ShowGameTime measures elapsed
	/// time from here.
	/// </summary>
	public float startTime;
	string startGameTime;
	/// <summary>
	/// Minute counter compared in ShowGameTime so the minute label is rebuilt only when it
	/// advances; RecordTime starts it at 1.
	/// </summary>
	int tempMinuteTime;
	int second;
	string secondTime;
	int minute;
	string minuteTime;

	/// <summary>
	/// Records which purchase dialog was confirmed last; ItemCallBack reads it to decide between
	/// the nitro pack and the full bundle.
	/// </summary>
	bool isBuyNOS;

	/// <summary>
	/// Runs before Init. The static lists are replaced with new empty ones so overlays and popups
	/// from a previous race are not carried over.
	/// </summary>
	void Awake()
	{
		instance = this;
		pause = null;
		driveInfos = new List<DriveInfo>();
		glasses = new List<GlassCtrl>();
	}

	void Update()
	{
        ShowGameTime();//原来是一个延时执行的线程，改为以Update为基准，不然时间会出现误差的.
        // Escape toggles pause only when the map id is not 1 and GameManager.isGaming is false. A
        // second press closes the panel through PauseUICtrl instead of calling Pause again.
        if (GameManager.stMapInfo.id != 1 && !GameManager.isGaming && Input.GetKeyDown (KeyCode.Escape)) 
		{
			if(!this.isPause) 
			{
				Pause();
			}else
			{
				PauseUICtrl.instance.HidePauseUICtrl();
			}
		}
	}

	/// <summary>
	/// parent must be assigned before Init, because the pause panel and the HP-loss effects are
	/// created under it.
	/// </summary>
	public static GameObject OpenMainGameUICtrl(GameObject _parent)
	{
		GameObject mainui = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/MainGameUIPanel"));
		mainui.name = "MainGameUIPanel";
		var c = mainui.GetComponent<MainGameUICtrl>();
		c.parent = _parent;
		c.Init();
		return mainui;
	}

	/// <summary>
	/// Clears any old pause panel reference and builds the HUD, then records the gold label's
	/// position after ShowAllGameUI has run, before handing over to base.Init.
	/// </summary>
	protected override void Init()
	{
		this.pause = null;
		MainGameUICtrl.isShown = false;

		this.ShowAllGameUI();

		coinTextPos = this ["gold"].target.transform.localPosition;
        base.Init ();
	}

	//开局时调用的函数
	public void ShowAllGameUI ()
	{
		this.ShowUIComingAnim ();
		this.ShowItemCount ();
        ShowGameRace(1, GameManager.laps);

        // On map 1 the bar is filled with 1f from an empty state: 0 + 1 reaches 1, so if the car
        // is below its maximum power points it gains one point and the bar falls back to 0. At the
        // maximum, the bar stays full. Map 1 also hides the pause button.
        if (GameManager.stMapInfo.id == 1)
        {
            ShowGameEnergybar(1f);
            UpdatePowerPoint(0);
            this["pause"].Set (false);
        }
        else
        {
            ShowGameEnergybar(0f);
            UpdatePowerPoint(0);
        }
        // Shifts the bar and the point row left by 12 units per maximum power point; for example,
        // 3 points put the bar at x = -36 and the point row at x = 184.
        InitEnergyBarPos();
		this.ShowSkillIcon ();

		this.ShowGameHp (GameManager.currentCar.curHp);
		this.ShowGameSpeed (0);
		this.ShowGameRank (GameManager.cars.Count, GameManager.cars.Count);
		this.ShowGameMoney (0);
		this.ShowTarget ();

		// Crash races show the time-limit widget; every other type shows the rank widget.
		if(GameManager.gameType == GameManager.GameType.Crash)
		{
			this["timelimit"].Set(true);
		}else
		{
			this["rank"].Set(true);
		}

		if(GameManager.gameType == GameManager.GameType.KnockOut)
		{
			this["round"].Set(true);
            ShowKnockOutRound (GameManager.maxKnockOutTimes - GameManager.knockOutTimes + 1, GameManager.maxKnockOutTimes);
		}else
		{
			this["race"].Set(true);
		}

        // The original label colours are captured here so the countdown methods can tell whether
        // they have already switched a label to red.
        curTimeColor = this ["curtime"].target.GetComponent<UILabel>().color;
		knockoutTimeColor = this ["knockouttime"].target.GetComponent<UILabel>().color;
		timeColor = this ["time"].target.GetComponent<UILabel>().color;

		// Test drive hides pause and shows the end button and the free-drive label instead.
		this["btn_pause"].Set(GameManager.isTestDriveMode? false:true);
		this["btn_over"].Set(GameManager.isTestDriveMode? true:false);
		this["freedrive"].Set(GameManager.isTestDriveMode? true:false);

		// The countdown is started last, after every widget it depends on is in place.
		this.StartCoroutine(this.ShowGameStartUI ());

	}

    void InitEnergyBarPos()
    {
        this["energybar"].target.transform.localPosition = new Vector3(-GameManager.currentCar.maxPowerPoint * 12f, 294f, 0f);
        this["energy"].target.transform.localPosition = new Vector3(220f - GameManager.currentCar.maxPowerPoint * 12f, 294f, 0f);
    }

    #region 动画
    public void ShowUIComingAnim ()
	{
		this["top"].Set (true);
		this["bottom"].Set (true);
	}

	/// <summary>
	/// Plays the entry tweens of the top and bottom bars backwards to slide them out.
	/// </summary>
	public void ShowUIDismissAnim ()
	{
		if (this ["top"].target.gameObject != null) {
			this ["top"].target.GetComponent<TweenPosition> ().PlayReverse ();
            this ["bottom"].target.GetComponent<TweenPosition> ().PlayReverse ();
		}
	}
    #endregion

    #region UI显示
    //金钱UI显示
    public void ShowGameMoney(int num)
	{
		if (GameManager.isTestDriveMode) {
			this["gold"].Set("-");
			return;
		}
		num = num <= 0? 0 : num;
		this ["gold"].Set (num.ToString());
		RaceManager.coin = num;
	}

	//车辆名次UI显示
	public void ShowGameRank(int ranknum, int totalranknum)
	{
		this["ranknum"].Set(ranknum.ToString());
		this["totalranknum"].Set(totalranknum.ToString());
        rank = ranknum;
    }

    //速度显示
    public void ShowGameSpeed(int num)
	{
		if (num < 10) {
			this ["speed"].Set ("00" + num.ToString ());
		}else if(num < 100) {
			this ["speed"].Set ("0" + num.ToString ());		
		}else {
			this ["speed"].Set (num.ToString ());		
		}
		speed = num;
	}

    //圈数UI显示
    public void ShowGameRace(int racenum, int totalracenum)
    {
        this["racenum"].Set(racenum.ToString());
        this["totalracenum"].Set(totalracenum.ToString());
    }

    //淘汰赛轮数UI显示
    public void ShowKnockOutRound(int roundnum, int totalroundnum)
    {
        this["roundnum"].Set(roundnum.ToString());
        this["totalroundnum"].Set(totalroundnum.ToString());
    }

    /// <summary>
    /// 淘汰赛轮次每有一大怪被淘汰时的横向滚动提示：第*名被淘汰了
    /// </summary>
    /// <param name="rank"></param>
    /// <returns></returns>
    public IEnumerator ShowKnockOutTarget(int rank)
	{
        // The tween is rewound and re-enabled so the scrolling notice replays on every knockout,
        // not only the first.
        this ["knocktarget"].target.GetComponent<TweenPosition> ().ResetToBeginning ();
		this ["knocktarget"].target.GetComponent<TweenPosition> ().enabled = true;
		this ["knocktarget"].Set (string.Format("第{0}名被淘汰了！", rank.ToString()));

		// When no knockouts remain, the race is won 1.5 s later and the knockout timer is replaced
		// by dashes.
		if (GameManager.knockOutTimes == 0) {
            yield return new WaitForSeconds (1.5f);
            RaceManager.instance.RaceSuccessed();
            instance["knockouttime"].Set("--:--.---");
            Destroy (instance ["knockouttime"].target.GetComponent<TweenScale> ());//大圆圈收缩的动画也要取消
		}
	}

    //能量条UI显示
    public void ShowGameEnergybar(float num)
	{
        if (energy + num >= 1f)
        {
            if (GameManager.currentCar.curPowerPoint >= GameManager.currentCar.maxPowerPoint)
            {
                energy = 1f;
            }
            else
            {
                UpdatePowerPoint(1);
                energy = energy + num - 1f;
            }
        }
        else
        {
            energy += num;
        }
		this ["energybar"].Set (energy);
    }

    /// <summary>
    /// Nitro is highlighted when the player has none and is not in first place.
    /// </summary>
    public void ShowItem1HighLight()
    {
        if (GameManager.playerInfo.nos == 0 && GameManager.currentCar.rank != 1)
            this["itemhighlight1"].Set(true);
        else
            this["itemhighlight1"].Set(false);
    }

    public void ShowItem2HighLight()
    {
        // Magnet is highlighted only when the player has none and the map id is in this fixed
        // list. The method then repeats the repair-kit test as well.
        if (GameManager.playerInfo.magnet == 0 && (GameManager.stMapInfo.id == 2 || GameManager.stMapInfo.id == 3 || GameManager.stMapInfo.id == 5
            || GameManager.stMapInfo.id == 6 || GameManager.stMapInfo.id == 7 || GameManager.stMapInfo.id == 9 || GameManager.stMapInfo.id == 10
            || GameManager.stMapInfo.id == 11 || GameManager.stMapInfo.id == 12 || GameManager.stMapInfo.id == 14 || GameManager.stMapInfo.id == 16
           || GameManager.stMapInfo.id == 19 || GameManager.stMapInfo.id == 20 || GameManager.stMapInfo.id == 21 || GameManager.stMapInfo.id == 22
           || GameManager.stMapInfo.id == 23 || GameManager.stMapInfo.id == 25 || GameManager.stMapInfo.id == 26 || GameManager.stMapInfo.id == 28
           || GameManager.stMapInfo.id == 29 || GameManager.stMapInfo.id == 30))
            this["itemhighlight2"].Set(true);
        else
            this["itemhighlight2"].Set(false);
        if (GameManager.playerInfo.fix == 0 && (float)GameManager.currentCar.curHp / (float)GameManager.currentCar.maxHp <= 0.5f)
            this["itemhighlight3"].Set(true);
        else
            this["itemhighlight3"].Set(false);
    }

    public void ShowItem3HighLight()
    {
        // Floats avoid integer division; for example, 50/100 = 0.5 turns the highlight on and
        // 51/100 leaves it off.
        if (GameManager.playerInfo.fix == 0 && (float)GameManager.currentCar.curHp / (float)GameManager.currentCar.maxHp <= 0.5f)
            this["itemhighlight3"].Set(true);
        else
            this["itemhighlight3"].Set(false);
    }

    /// <summary>
    /// 显示能量点
    /// </summary>
    /// <param name="num"></param>
    public void UpdatePowerPoint(int num)
    {
        // Applies num and clamps the result at 0. The upper limit is not enforced here;
        // ShowGameEnergybar checks the maximum before adding a point.
        GameManager.currentCar.curPowerPoint = GameManager.currentCar.curPowerPoint + num <= 0 ? 0 : GameManager.currentCar.curPowerPoint + num;
        GameCtrlBase[] sprites = this["energy"].target.transform.GetComponentsInChildren<GameCtrlBase>();
        // The skill button is shown whenever at least one point is available.
        if (GameManager.currentCar.curPowerPoint >= 1)
            this["skillBtn"].Set(true);
        else
            this["skillBtn"].Set(false);
        for (int i = 0; i < sprites.Length; i++)
        {
            // Point slots are coloured in child order. For example, with 2 current points, a
            // maximum of 3 and five slots, slots 0–1 are yellow, slot 2 is dark, and slots 3–4 are
            // hidden.
            if (i <= GameManager.currentCar.curPowerPoint - 1)
                sprites[i].GetComponent<UISprite>().spriteName = "pointyellow";
            else
                sprites[i].GetComponent<UISprite>().spriteName = "pointdark";
            if (i > GameManager.currentCar.maxPowerPoint - 1)
                NGUITools.SetActive(sprites[i].gameObject, false);
        }

        // Flashes the slot that changed: index current−1 after a gain, or index current (the slot
        // just emptied) after a spend. It uses the second UISprite found under that slot.
        if (num > 0)
        {
            PowerPointAnim(sprites[GameManager.currentCar.curPowerPoint - 1].GetComponentsInChildren<UISprite>()[1]);
        }
        else if (num < 0)
        {
            PowerPointAnim(sprites[GameManager.currentCar.curPowerPoint].GetComponentsInChildren<UISprite>()[1]);
        }
    }

    /// <summary>
    /// 能量点动画效果
    /// </summary>
    /// <param name="sp"></param>
    void PowerPointAnim(UISprite sp)
    {
        sp.alpha = 1;
        TweenAlpha ta = UITweener.Begin<TweenAlpha>(sp.gameObject, 0.25f);
        ta.from = 1f;
        ta.to = 0f;
        ta.AddOnFinished(delegate () {
            Destroy(sp.GetComponent<TweenAlpha>());
        });
    }

    /// <summary>
    /// 显示仿真耐久度
    /// </summary>
    /// <param name="num"></param>
    public void ShowGameHp(int num)
	{
		// A negative damage means HP dropped since the last call.
		this.damage = num - this.tempHp;
		// The glass-clearing coroutine is started whenever no overlays exist during a race.
		if (MainGameUICtrl.glasses.Count == 0 && GameManager.isGaming) {
			this.StartCoroutine (this.GlassThread ());
		}

		// A new crack appears only after the first call, for a loss of at least 11, and while
		// fewer than three exist. For example, 80 → 65 (−15) spawns one, while 80 → 72 (−8) does
		// not.
		if (this.tempHp != 0 && this.damage < 0 && MainGameUICtrl.glasses.Count < 3 && Mathf.Abs(this.damage) >= 11) {
			GlassCtrl.OpenGlassCtrl (this ["glasses"].target.gameObject);
		}

		this ["hp"].Set (num);
		if (this.damage < 0) {
			// The coroutine is started and stopped by name, because StopCoroutine with a string
			// only stops coroutines that were started with a string. This restarts the one-second
			// loss bar on each hit.
			if (this.isHpLosing)
				this.StopCoroutine ("ShowHpLoseBar");
			this.StartCoroutine ("ShowHpLoseBar");
		}

		// Updated only after the comparisons above, so the next call measures against this value.
		this.tempHp = num;
        instance.ShowItem3HighLight();
    }

	/// <summary>
	/// Spawns the HP-loss effect under the parent and removes it after 0.5 s of scaled time.
	/// </summary>
	public IEnumerator ShowHpLosingAnim()
	{
		GameObject hplose = NGUITools.AddChild (this.parent, Resources.Load<GameObject> ("MainGameUI/HpLose"));
		yield return new WaitForSeconds (0.5f);	
		Destroy (hplose);
	}

	public IEnumerator ShowHpLoseBar()
	{
		this.isHpLosing = true;
		this ["hpbar"].Set (true);
		// Car ids 4 and 5 lift the bar by 30 units.
		this ["hpbar"].target.transform.localPosition = GameManager.stCarInfo.id == 4 || GameManager.stCarInfo.id == 5? Vector3.up * 30:Vector3.zero;
		// Bar width is the HP ratio times 190; for example, 60/100 HP gives 114.
		this ["hpbarfg"].Set ((float)GameManager.currentCar.curHp/GameManager.currentCar.maxHp*190);
		HpLoseLabel.OpenHpLoseLabel (this.parent, this.damage);
		yield return new WaitForSeconds (1f);
		this ["hpbar"].Set (false);
		this.isHpLosing = false;
	}

    //时间UI显示
    public void ShowGameTime()
	{
		if (GameManager.isGaming) {
			this.startGameTime = Time.time - this.startTime >= 10? string.Format("{0:N3}",(Time.time - this.startTime)) : string.Format("0{0:N3}",(Time.time - this.startTime));
			this.second = int.Parse(Time.time - this.startTime >= 100? this.startGameTime.Substring(0, 3) : this.startGameTime.Substring(0, 2)) % 60;
			this.secondTime = this.second < 10? string.Format("0{0}", second) : second.ToString();
			// The format string has no placeholders, so this simply passes through the two-digit
			// seconds text.
			this ["second"].Set(string.Format(this.secondTime.Substring(0,2), this.secondTime));
			this ["millisecond"].Set(Time.time - this.startTime >= 100? this.startGameTime.Substring(4, 3) : this.startGameTime.Substring(3, 3));

			// When the seconds read as a multiple of 60 and the check against tempMinuteTime
			// passes, the minute label is rebuilt from the whole-second prefix divided by 60, and
			// tempMinuteTime advances.
			if (int.Parse (this.secondTime) % 60 == 0 && int.Parse (this.startGameTime.Substring (0, 2)) / 60 != this.tempMinuteTime) {
                tempMinuteTime++;
				this.minute = Time.time - this.startTime >= 100? int.Parse(this.startGameTime.Substring(0, 3))/60 : int.Parse (this.startGameTime.Substring (0, 2))/60;
				this.minuteTime = this.minute < 10 ? string.Format ("0{0}", minute) : minute.ToString ();
				this ["minute"].Set (this.minuteTime.ToString().Substring(0, 2));
			}
			// The total is rebuilt from the label text. Seconds "15" followed by milliseconds
			// "432" reads as 15432, and 15.432 s; with minute "01" it becomes (15432 + 60000)/1000
			// = 75.432.
			if(int.Parse (this ["minute"].target.GetComponent<UILabel>().text) >= 1) {
				RaceManager.totalTime = (float.Parse (this ["second"].target.GetComponent<UILabel>().text+this ["millisecond"].target.GetComponent<UILabel>().text) 
					+ float.Parse (this ["minute"].target.GetComponent<UILabel>().text)*60*1000)/1000;//计算用时
			}else{
				RaceManager.totalTime = float.Parse (this ["second"].target.GetComponent<UILabel>().text+this ["millisecond"].target.GetComponent<UILabel>().text) /1000;//计算用时
			}
		}
	}

	//限时音撞UI显示
	public void CrashTimeLimit(float time)
	{
		// Below five seconds remaining the label turns red and starts a ping-pong pulse. Comparing
		// against timeColor makes this happen only once.
		if (time <= 5 && timeColor != Color.red) {
			timeColor = Color.red;
			this ["time"].target.GetComponent<UILabel> ().color = Color.red;
			TweenScale ts = UITweener.Begin<TweenScale> (this ["time"].target.gameObject, 0.5f);
			ts.from = Vector3.one;
			ts.to = Vector3.one * 1.2f;
			ts.style = UITweener.Style.PingPong;
		}

		string txt = Tools.ParseTimeToString((int)(time * 1000));
		this ["time"].Set(txt);
		// Once the race is over, dashes replace the value written just above.
		if (!GameManager.isGaming) {
			this ["time"].Set("--:--.---");
		}
	}

	//限时赛倒计时UI显示
	public void TimeLimit(float time)
	{
		// time here is elapsed time, so the warning starts when the map limit minus time is at
		// most 5. For example, a limit of 60 and time 55.5 leaves 4.5 and triggers it.
		if (GameManager.stMapInfo.timelimit-time <= 5 && curTimeColor != Color.red) {
			curTimeColor = Color.red;
			this ["curtime"].target.GetComponent<UILabel> ().color = Color.red;
			TweenScale ts = UITweener.Begin<TweenScale> (this ["curtime"].target.gameObject, 0.5f);
			ts.from = Vector3.one;
			ts.to = Vector3.one * 1.2f;
			ts.style = UITweener.Style.PingPong;
		}

		string txt = Tools.ParseTimeToString((int)(time * 1000));
		this ["curtime"].Set(txt);
		if (!GameManager.isGaming) {
			this ["curtime"].Set("--:--.---");
		}
    }

    //淘汰赛倒计时UI显示
    public void KnockOutTimeLimit(float time)
	{
		// Unlike TimeLimit, time is the remaining knockout time.
		if (time <= 5 && knockoutTimeColor != Color.red) {
			knockoutTimeColor = Color.red;
			this ["knockouttime"].target.GetComponent<UILabel> ().color = Color.red;
			TweenScale ts = UITweener.Begin<TweenScale> (this ["knockouttime"].target.gameObject, 0.5f);
			ts.from = Vector3.one;
			ts.to = Vector3.one * 1.2f;
			ts.style = UITweener.Style.PingPong;
		}

		string txt = Tools.ParseTimeToString((int)(time * 1000));
		this ["knockouttime"].Set(txt);
		if (!GameManager.isGaming) {
			this ["knockouttime"].Set("--:--.---");
		}
	}

    /// <summary>
    /// Setting isGaming makes Update's ShowGameTime begin counting from startTime. First-time
    /// players on map 1 get the tutorial after 0.5 s.
    /// </summary>
    public IEnumerator RecordTime()
	{
		GameManager.isGaming = true;
		this.startTime = Time.time;
		this.second = 0;
		this.minute = 0;
		this.tempMinuteTime = 1;
        if (GameManager.playerInfo.gameguide == 0 && GameManager.stMapInfo.id == 1)
        {
            yield return new WaitForSeconds(0.5f);
            ShowTutorials();
        }
    }

	//显示教程的方法
	public void ShowTutorials()
	{
        GameTutorialManager.OpenGameTutorial(GameManager.instance["uiroot"].target.gameObject);
    }
    //比赛开始时的321Go！动画
	public IEnumerator ShowGameStartUI()
	{
		// Each step waits one second of scaled time, so pausing during the countdown stretches it.
		GameAudioManager.PlayBGM("game_environment");
        this["3"].Set(true);
		GameAudioManager.PlayAudio("game_count_down");
		yield return new WaitForSeconds (1f);
        this["2"].Set(true);
		GameAudioManager.PlayAudio("game_count_down");
		yield return new WaitForSeconds (1f);
        this["1"].Set(true);
		GameAudioManager.PlayAudio("game_count_down");
		yield return new WaitForSeconds (1f);
        this["go"].Set(true);
		GameAudioManager.PlayBGM("game_go");
		yield return new WaitForSeconds (1f);
		// The engine loop only plays with sound enabled. It starts at half pitch and is stored on
		// the car, where DisableGameAudios later destroys it.
		if (GameManager.playerInfo.sound) {
			GameObject audio = GameAudioManager.PlayLoopBGM ("game_speed");
			GameManager.currentCar.runningBgm = audio.GetComponent<AudioSource> ();
			GameManager.currentCar.runningBgm.pitch = 0.5f;
		}
		// The clock starts only after "Go", so the countdown is not counted in the race time.
		StartCoroutine (RecordTime ());
		foreach(CarBase car in GameManager.cars)
		{
			car.rigidbody.constraints = RigidbodyConstraints.None;//Release constraints to let cars start moving
		}
        
		this.ShowGameModeUI ();

		StartCoroutine (this.DriveInfoThread ());
	}

    //游戏模式(闯关赛，限时模式，淘汰模式)UI显示
    public void ShowGameModeUI()
	{
		if (GameManager.gameType == GameManager.GameType.Crash) {
			this ["crashmode"].Set (true);
		} else if (GameManager.gameType == GameManager.GameType.TimeLimit) {
			this ["targettime"].Set (Tools.ParseTimeToString ((int)GameManager.stMapInfo.timelimit*1000));
			this ["timelimitmode"].Set (GameManager.isTestDriveMode? false:true);
		} else if (GameManager.gameType == GameManager.GameType.KnockOut) {
			this ["knockoutmode"].Set (true);
		}
	}

	/// <summary>
	/// Hides the time-limit and knockout panels but leaves the crash panel as it is.
	/// </summary>
	public void DisableGameModeUI()
	{
		this ["timelimitmode"].Set (false);
		this ["knockoutmode"].Set (false);
	}

	/// <summary>
	/// Plays queued popups one at a time, waiting for each animation to finish, and polls every 0.5
	/// s while the queue is empty. This loop never removes the entry it played. It checks for game
	/// over after each step, then closes and clears everything left and stops.
	/// </summary>
	public IEnumerator DriveInfoThread()
	{
		while(true)
		{
			if (MainGameUICtrl.driveInfos.Count != 0) {
				yield return StartCoroutine(MainGameUICtrl.driveInfos[0].PlayAnim());
			} else {
				yield return new WaitForSeconds(0.5f);
			}

			if (RaceManager.isGameOver) {
				if (MainGameUICtrl.driveInfos.Count > 0) {
					for(int i=0; i<MainGameUICtrl.driveInfos.Count; i++)
					{
						MainGameUICtrl.driveInfos[i].Close();
					}
					MainGameUICtrl.driveInfos.Clear();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Polls the overlay count every 0.25 s. A change resets the quiet counter only while fewer
	/// than three overlays existed. On the eighth poll, 2 s after the last counted change, all
	/// overlays close and the coroutine ends; for example, a single crack lasts about two seconds.
	/// </summary>
	public IEnumerator GlassThread()
	{
		int lastCount = 0;
		int quietPolls = 0;
		while (true) {
			lastCount = MainGameUICtrl.glasses.Count;
			yield return new WaitForSeconds (0.25f);
			quietPolls ++;
			if (lastCount != MainGameUICtrl.glasses.Count && lastCount < 3) {
				quietPolls = 0;
			}
			if (quietPolls == 8) {
				if ((lastCount == MainGameUICtrl.glasses.Count) || lastCount == 3) {
					for(int i=0; i<MainGameUICtrl.glasses.Count; i++)
					{
						MainGameUICtrl.glasses[i].OnClose();
					}
					MainGameUICtrl.glasses.Clear();
					break;
				}
			}
		}
	}
    #endregion

    #region 模式和显示模式
    void ShowTarget()
	{
		// The target banner is hidden in test drive; its text comes from the map's target.
		this ["target"].Set(GameManager.isTestDriveMode? false:true);
		this ["targettext"].Set(GameManager.stMapInfo.target);
    }

    /// <summary>
    /// 显示冲撞比赛的道具。
    /// </summary>
    public void UpdateCrashUI()
    {
        // Shows the crash-item tallies for the AI and the player side by side.
        this ["enemytargetnum"].Set (GameManager.aiCrashItemNum);
        this ["playertargetnum"].Set (GameManager.playerCrashItemNum);
    }
    #endregion

    public void ShowWarningInfo(bool isShow)
	{
		this ["warning"].Set (isShow);
	}

    #region 各按键回调函数
    /// <summary>
    /// Toggles pause and sets Time.timeScale to match, drops the minimap camera depth to 0 and
    /// hides the driving controls. The pause panel is created once with Resume, BackToMenu and
    /// ReloadLevel as callbacks, then reused.
    /// </summary>
    public void Pause()
	{
		GameAudioManager.PlayAudio("ui_button");
		if (MiniMapManager.minimapCamera != null) {
			MiniMapManager.minimapCamera.depth = 0f;
		}
		this.isPause = !isPause;
		Time.timeScale = isPause? 0 : 1;
		if (this.pause == null) {
			this.pause = PauseUICtrl.OpenPauseUICtrl (this.parent, new System.Action (this.Resume),
				new System.Action (this.BackToMenu), new System.Action (this.ReloadLevel));
		} else {
			PauseUICtrl.ShowPauseUICtrl ();
		}
		NGUITools.SetActive (this ["operate"].target.gameObject, !isPause);
	}

	/// <summary>
	/// This also toggles instead of setting false, so it must only run while paused; it restores
	/// the minimap depth to 1.
	/// </summary>
	public void Resume()
	{
		if (MiniMapManager.minimapCamera != null) {
			MiniMapManager.minimapCamera.depth = 1f;
		}
		this.isPause = !isPause;
		Time.timeScale = isPause? 0 : 1;
		NGUITools.SetActive (this ["operate"].target.gameObject, !isPause);
	}

	public void BackToMenu()
	{
		// Time.timeScale is global and stays set across scene loads, so it is reset to 1 before
		// the loading scene starts.
		this.isPause = false;
		Time.timeScale = isPause? 0 : 1;
		GameManager.isGaming = false;
		Loading.LoadingSceneName = "UIGame";
        Loading.EnterLoadingScene();
    }

	/// <summary>
	/// Reloads the race scene by the same route as BackToMenu.
	/// </summary>
	public void ReloadLevel()
	{
		this.isPause = false;
		Time.timeScale = isPause? 0 : 1;
		GameManager.isGaming = false;
		Loading.LoadingSceneName = "MainGame";

        Loading.EnterLoadingScene();
	}

    /// <summary>
    /// These flags stay set while the button is held; the Stop methods clear them when it is
    /// released.
    /// </summary>
    public void TurnLeft()
    {
        GameManager.currentCar.isTurningLeft = true;
    }

    public void TurnRight()
    {
        GameManager.currentCar.isTurningRight = true;
    }

    public void StopTurnLeft()
    {
        GameManager.currentCar.isTurningLeft = false;
    }

    public void StopTurnRight()
    {
        GameManager.currentCar.isTurningRight = false;
    }

    public void Reset()
	{
		// Car recovery works only while the race is running.
		if (GameManager.isGaming) {
			GameManager.currentCar.RecoverCar();
		}
	}

    //内置道具的持有显示
    public void ShowItemCount()
	{
        // On map 2, tutorial progress decides how many item slots are masked: progress ≤ 3 masks
        // all three, 4 masks slots 2–3, 5 masks only slot 3, and higher masks none. Masks are only
        // ever switched on here.
        if (GameManager.stMapInfo.id == 2)
        {
            if (GameManager.playerInfo.gameguide <= 3)
            {
                this["mask1"].Set(true);
                this["mask2"].Set(true);
                this["mask3"].Set(true);
            }
            else if (GameManager.playerInfo.gameguide <= 4)
            {
                this["mask2"].Set(true);
                this["mask3"].Set(true);
            }
            else if (GameManager.playerInfo.gameguide <= 5)
            {
                this["mask3"].Set(true);
            }
        }
        ShowItem1HighLight();
        ShowItem2HighLight();
        ShowItem3HighLight();
        this ["num1"].Set (GameManager.playerInfo.nos);
		this ["num2"].Set (GameManager.playerInfo.magnet);
        this["num3"].Set (GameManager.playerInfo.fix);
    }

    public void ShowSkillIcon()
    {
        // The existing click handlers are cleared first, so repeated calls do not stack handlers.
        // An unknown skill id leaves the button with no handler.
        this["skill"].target.GetComponent<UIButton>().onClick.Clear();
        if (GameManager.stMapInfo.id == 1) this["skillBtn"].Set(false);
        this["skill"].Set("skill" + GameManager.stRoleInfo.skill1);
        switch (GameManager.stRoleInfo.skill1)
        {
            //1暴走，2极速，3冰冻，4护盾
            case 1:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(Dash));
                break;
            case 2:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(SpeedUp));
                break;
            case 3:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(Freeze));
                break;
            case 4:
                this["skill"].target.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.Shield));
                break;
        }
        this["skill"].target.GetComponentInChildren<UISprite>().spriteName = "skill" + GameManager.stRoleInfo.skill1;
    }

    /// <summary>
    /// Runs as a coroutine so the purchase branch can wait before pausing.
    /// </summary>
    public void NOS()
	{
        StartCoroutine (this.UseNOS ());
	}

	//使用氮气按钮回调
	IEnumerator UseNOS()
	{
		// With stock, one nitro is spent and the change is saved before the effect is applied.
		if (GameManager.isGaming && GameManager.playerInfo.nos > 0) {
			GameManager.playerInfo.nos--;
			LocalDataService.UpdatePlayerInfo (GameManager.playerInfo);
            ShowItem1HighLight();
            GameManager.currentCar.UseNOS ();
			GameAudioManager.PlayBGM ("game_item_rushing");
		}else if(GameManager.isGaming && GameManager.playerInfo.nos <= 0) {
            // Out of stock during a race: a purchase dialog is shown. After 0.1 s the game is
            // paused by a toggle. Cancel toggles back; a confirmed purchase relies on ItemCallBack
            // to do so. Code 13 is sent to the shop.
            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0f;
            }

            MessageBoxCtrl.ShowUp ("你确定花费2元购买5个氮气?", delegate() {
                isBuyNOS = true;
                ShopUI.instance.CostRMBConfirm(13, null);
            }, delegate() {
                if (MiniMapManager.minimapCamera != null)
                {
                    MiniMapManager.minimapCamera.depth = 1f;
                }
                isPause = !isPause;
                Time.timeScale = isPause ? 0 : 1;
            });
            // The wait runs while timeScale is still 1, so it completes before the pause toggle.
            yield return new WaitForSeconds (0.1f);
			isPause = !isPause;
			Time.timeScale = isPause? 0 : 1;
		}
	}

	public void Magnet()
	{
		StartCoroutine (this.UseMagnet ());
	}

	//使用磁铁按钮回调
	IEnumerator UseMagnet()
	{
		// Same flow as UseNOS, but with no stock it offers the full bundle with code 9, and clears
		// isBuyNOS so ItemCallBack grants all three item types.
		if (GameManager.isGaming && GameManager.playerInfo.magnet > 0) {
			GameManager.playerInfo.magnet--;
			LocalDataService.UpdatePlayerInfo (GameManager.playerInfo);
            ShowItem2HighLight();
            GameManager.currentCar.UseMagnet ();
			GameAudioManager.PlayBGM ("game_item_magnet");
		}else if(GameManager.isGaming && GameManager.playerInfo.magnet <= 0) {
            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0f;
            }

            MessageBoxCtrl.ShowUp ("你确定花费5元一键买满:\n10个氮气10个磁铁10修理包?", delegate() {
                isBuyNOS = false;
                ShopUI.instance.CostRMBConfirm(9, null);
            }, delegate() {
                if (MiniMapManager.minimapCamera != null)
                {
                    MiniMapManager.minimapCamera.depth = 1f;
                }
                isPause = !isPause;
                Time.timeScale = isPause ? 0 : 1;
            });
            yield return new WaitForSeconds (0.1f);
			isPause = !isPause;
			Time.timeScale = isPause? 0 : 1;
		}
	}

    public void Fix()
    {
        StartCoroutine(UseFix());
    }

    //使用修理包按钮回调
    IEnumerator UseFix()
    {
        // Same spend or buy-bundle flow as UseMagnet, for repair kits.
        if (GameManager.isGaming && GameManager.playerInfo.fix > 0)
        {
            GameManager.playerInfo.fix--;
            LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
            ShowItem3HighLight();
            GameManager.currentCar.UseFix();
            GameAudioManager.PlayBGM("game_item_fix_up");
        }
        else if (GameManager.isGaming && GameManager.playerInfo.fix <= 0)
        {
            if (MiniMapManager.minimapCamera != null)
            {
                MiniMapManager.minimapCamera.depth = 0f;
            }

            MessageBoxCtrl.ShowUp("你确定花费5元一键买满:\n10个氮气10个磁铁10修理包?", delegate () {
                isBuyNOS = false;
                ShopUI.instance.CostRMBConfirm(9, null);
            }, delegate () {
                if (MiniMapManager.minimapCamera != null)
                {
                    MiniMapManager.minimapCamera.depth = 1f;
                }
                isPause = !isPause;
                Time.timeScale = isPause ? 0 : 1;
            });
            yield return new WaitForSeconds(0.1f);
            isPause = !isPause;
            Time.timeScale = isPause ? 0 : 1;
        }
    }

    /// <summary>
    /// Matches the dialogs' cancel callbacks: restores the minimap depth and toggles pause back.
    /// </summary>
    public void OnCancle()
	{
        if (MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.depth = 1f;
        }
        isPause = !isPause;
		Time.timeScale = isPause? 0 : 1;
	}

	public void ItemCallBack()
	{
		// Unpauses by toggling, then grants either 5 nitro or 10 of each item according to
		// isBuyNOS. The result is saved and the counters are refreshed.
		isPause = !isPause;
		Time.timeScale = isPause? 0 : 1;
        if (isBuyNOS) {
			GameManager.playerInfo.nos += 5;
            ShowItem1HighLight();
        } else {
			GameManager.playerInfo.nos += 10;
			GameManager.playerInfo.magnet += 10;
            GameManager.playerInfo.fix += 10;
            ShowItem1HighLight();
            ShowItem2HighLight();
            ShowItem3HighLight();
        }
		LocalDataService.UpdatePlayerInfo (GameManager.playerInfo);
		this ["num1"].Set (GameManager.playerInfo.nos);
		this ["num2"].Set (GameManager.playerInfo.magnet);
        this["num3"].Set (GameManager.playerInfo.fix);
    }
    #endregion

    #region 技能
    //暴走技能按钮回调
    public void Dash()
    {
        // Each skill costs one power point. UpdatePowerPoint(-1) also flashes the emptied slot and
        // hides the skill button when no points remain.
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseDash();
            GameAudioManager.PlayBGM("game_skill_dash");
        }
    }

    /// <summary>
    /// 加速技能按钮回调
    /// </summary>
    public void SpeedUp()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseSpeedUp();
            GameAudioManager.PlayBGM("game_skill_speed_up");
        }
    }

    //冰冻技能按钮回调
    public void Freeze()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseFreeze();
            GameAudioManager.PlayBGM("game_skill_freeze");
            // Freeze also notifies every AI car.
            foreach (CarAICtrl ai in GameManager.carAIs)
            {
                ai.Freezed();
            }
        }
    }

    //护盾技能按钮回调
    public void Shield()
    {
        if (GameManager.isGaming && GameManager.currentCar.curPowerPoint >= 1)
        {
            instance.UpdatePowerPoint(-1);
            GameManager.currentCar.UseShield();
            GameAudioManager.PlayBGM("game_skill_shield");
        }
    }

    public void SkillMask(float time)
    {
        StartCoroutine(ShowSkillCD(time));
    }

    //技能CD效果
    public IEnumerator ShowSkillCD(float time)
    {
        float rate = time / 0.05f;
        UISprite[] sprites = this["cds"].target.transform.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (GameManager.stMapInfo.id == 1 && (i == 0 || i == 1 || i == 2)) continue;
            sprites[i].fillAmount = 1;
            sprites[i].GetComponent<Collider>().enabled = true;
        }
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            for (int i = 0; i < sprites.Length; i++)
            {
                if (GameManager.stMapInfo.id == 1 && (i == 0 || i == 1 || i == 2)) continue;
                sprites[i].fillAmount -= 1f / rate;
            }
            // The loop ends on the fourth mask, so at least four masks must exist.
            if (sprites[3].fillAmount == 0) break;
        }
        // Afterwards every mask's collider is disabled and its object set active, including the
        // masks skipped on map 1.
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].GetComponent<Collider>().enabled = false;
            NGUITools.SetActive(sprites[i].gameObject, true);
        }
    }
    #endregion

    #region 游戏结算
    /// <summary>
    /// Lowers the background music to 0.2 for 4.6 s, then sets it to 0.5.
    /// </summary>
    public IEnumerator GameBGMVolumeCtrl()
	{
		if (GameManager.gamebgm != null) {
			GameManager.gamebgm.GetComponent<AudioSource>().volume = 0.2f;
			yield return new WaitForSeconds(4.6f);
			GameManager.gamebgm.GetComponent<AudioSource>().volume = 0.5f;
		}
	}

    /// <summary>
    /// 收集到达终点后的结算数据：金币，总用时，名次
    /// </summary>
    /// <returns></returns>
    public static SettlementData SetUpResultData()
	{
        if (MiniMapManager.minimapCamera != null)
        {
            MiniMapManager.minimapCamera.enabled = false;
        }
        SettlementData settlementData = new SettlementData(null, null, null, null, null, null, null,
            (int)(RaceManager.coin * GameManager.currentCar.coinPassiveBonus), (int)(RaceManager.totalTime * 1000), rank);
		return settlementData;
    }

    /// <summary>
    /// After 1.5 s, test drive returns to the menu; otherwise success is reported to RaceManager.
    /// </summary>
    public IEnumerator ShowSuccessedInfo()
	{
		this ["successedpanel"].Set (true);
		yield return new WaitForSeconds (1.5f);
		if (GameManager.isTestDriveMode) {
			BackToMenu();
        } else {
            RaceManager.instance.RaceSuccessedEvent();
		}
	}

	public IEnumerator ShowFailedInfo()
	{
		this ["failedpanel"].Set (true);
		this ["failedbg"].Set (true);
		// One reason panel is shown per failure type; an unlisted type shows only the generic
		// panel and background.
		switch (RaceManager.failedType) {
		case RaceManager.FailedType.HPTruck:
			this ["failed_hptruck"].Set (true);
			break;
		case RaceManager.FailedType.HP:
			this ["failed_hp"].Set (true);
			break;
		case RaceManager.FailedType.KnockOut:
			this ["failed_knockout"].Set (true);
			break;
		case RaceManager.FailedType.Crash:
			this ["failed_crash"].Set (true);
			break;
		case RaceManager.FailedType.TimeLimit:
			this ["failed_timelimit"].Set (true);
			break;
		case RaceManager.FailedType.Rank:
			this ["failed_rank"].Set (true);
			break;
		}
		yield return new WaitForSeconds (1.5f);
		if (GameManager.isTestDriveMode) {
			BackToMenu();
		} else {
			RaceManager.instance.RaceFailedEvent();
		}
	}

	/// <summary>
	/// Destroys the friction, drift and engine sound objects if they exist, then mutes every
	/// AudioSource under the audio root.
	/// </summary>
	public void DisableGameAudios ()
	{
		if (EffectManager.frictionBgm != null) {
			Destroy (EffectManager.frictionBgm);
		}
		if (EffectManager.driftBgm != null) {
			Destroy (EffectManager.driftBgm);
		}
		if (GameManager.currentCar.runningBgm != null) {
			Destroy (GameManager.currentCar.runningBgm);
		}
		AudioSource[] audios = GameManager.instance ["audioroot"].target.GetComponentsInChildren<AudioSource> ();
		for (int i = 0; i < audios.Length; i++) {
			audios [i].mute = true;
		}
	}
    #endregion

    private void OnApplicationQuit()
    {
        // Saves the local time at quit as a string in the player data and stores it.
        GameManager.playerInfo.sptime = DateTime.Now.ToString();
        LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
    }
}
