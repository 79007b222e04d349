/*
 * Builds the race result panel. The static opener instantiates the prefab, stores the settlement
 * data and calls Init, which registers the static instance, fills the labels, starts the reveal
 * coroutine and closes the in-game UI. UIProcess works out the star count, then UpdateTargets
 * staggers three target checks that light stars in order through the shared tempstar counter.
 * After a wait sized to the star count, SaveData stores money, diamonds, stars, achievements, map
 * unlocks and best time, and the resume and restart controls are set to true.
 */
using UnityEngine;
using System.Collections;

public class MainGameResultUICtrl : GameCtrlBase {

	public static MainGameResultUICtrl instance = null;
	public SettlementData settlementData;
	public static int count;

	int diamond;
	int star;
	/// <summary>
	/// Counts the stars lit so far. CheckTarget2 and CheckTarget3 go on only when it is 1 or 2, so
	/// a star lights only if every earlier one did.
	/// </summary>
	int tempstar;

	/// <summary>
	/// settlementData must be assigned before Init, because InitData reads it straight away.
	/// </summary>
	public static GameObject OpenMainGameResultUI(GameObject parent,SettlementData _settlementData)
	{
		GameObject subwindow = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/MainGameResultUIPanel"));
		subwindow.name = "MainGameResultUIPanel";
		MainGameResultUICtrl mCtrl = subwindow.GetComponent<MainGameResultUICtrl>();
		mCtrl.settlementData = _settlementData;
		mCtrl.Init ();

		return subwindow;
	}

	protected override void Init ()
	{
		
		MainGameResultUICtrl.instance = this;
		MainGameResultUICtrl.count = 0;
		InitData ();
		StartCoroutine (UIProcess ());
		MainGameUICtrl.instance.Close ();
		base.Init ();
	}

	void OpenningAnimation()
	{
		TweenScale ts = UITweener.Begin<TweenScale>(gameObject, 0.5f);
		ts.from = Vector3.zero;
		ts.to = Vector3.one;
		ts.AddOnFinished(
			delegate(){
				Destroy(GetComponent<TweenScale>());
			}
		);

	}

	void InitData()
	{
		// WaitForSeconds runs on scaled time, so a paused timeScale of 0 would stall every wait in
		// UIProcess.
		Time.timeScale = 1.0f;
		this["title"].Set(RaceManager.target?"successed":"failed");
		this["title"].target.GetComponent<UISprite>().MakePixelPerfect();
		this ["restarticon"].Set (0.25f);

		if(RaceManager.target)
		{
			// Seconds become integer thousandths before formatting; for example, 12.345 becomes
			// 12345.
			this["passtime"].Set(Tools.ParseTimeToString((int)(RaceManager.totalTime*1000)));
			// Random.Range with int bounds returns 1 to 100, so the diamond reward comes with a
			// 30% chance.
			if(Random.Range(1,101)<=30)
			{
				diamond = settlementData.stMapInfo.rewarddiamond;
				// Concatenation runs left to right, so the two ints are added first; rewardmoney
				// 100 and coin 20 show "120金币".
				this["reward"].Set(settlementData.stMapInfo.rewardmoney + RaceManager.coin +"金币 "+ settlementData.stMapInfo.rewarddiamond + "钻石");
			}
			else
			{
				diamond = 0;
				this["reward"].Set(settlementData.stMapInfo.rewardmoney + RaceManager.coin +"金币");
			}
			this["resume"].Set(false);
			this["restart"].Set(false);
		}
		else
		{
			this["passtime"].Set("--:--:--");
			this["reward"].Set(RaceManager.coin +"金币");
			this["resume"].Set(true);
			this["restart"].Set(true);

			// On a loss only the race money is paid, here; SaveData pays money only on a win.
			settlementData.playerinfo.money += settlementData.money;
			LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);
		}


		// KnockOut maps show the bare target values, and other maps prefix each one with a time
		// caption.
		if(settlementData.stMapInfo.type.Equals("KnockOut"))
		{
			this["target1"].Set(settlementData.stMapInfo.target1);
			this["target2"].Set(settlementData.stMapInfo.target2);
			this["target3"].Set(settlementData.stMapInfo.target3);
		}
		else
		{
			this["target1"].Set("时间\n"+settlementData.stMapInfo.target1);
			this["target2"].Set("时间\n"+settlementData.stMapInfo.target2);
			this["target3"].Set("时间\n"+settlementData.stMapInfo.target3);
		}
	}

	IEnumerator UIProcess()
	{

		// Takes the highest target met. If none was met, star stays 0, which skips the extra wait
		// and the star update in SaveData.
		if(RaceManager.target3)
		{
			star = 3;
		}
		else if(RaceManager.target2)
		{
			star = 2;
		}
		else if(RaceManager.target1)
		{
			star = 1;
		}

		yield return new WaitForSeconds (1.0f);

		// Only a win animates targets, so a loss lights no stars and sets no target flags.
		if (RaceManager.target) {
			StartCoroutine(UpdateTargets());
		}
		// Each star lights 0.75s after the one before, so more stars wait longer: controls unlock
		// and the result saves only after the star animations have had time to finish.
		if(star==3){
			yield return new WaitForSeconds (2.5f);
		}else if(star==2){
			yield return new WaitForSeconds (1.75f);
		}else if(star==1){
			yield return new WaitForSeconds (1f);
		}
		SaveData ();
		this["resume"].Set(true);
		this["restart"].Set(true);
		this ["restarticon"].Set (1.0f);
	}

	IEnumerator UpdateTargets()
	{

		StartCoroutine(CheckTarget1());
		// Checks start at 0, 0.75 and 1.5 seconds. Each adds 0.35 seconds before UpdateStar and
		// 0.35 seconds inside it, so the third label turns yellow at 2.2 seconds, inside the
		// 2.5-second wait.
		yield return new WaitForSeconds (0.75f);
		StartCoroutine(CheckTarget2() );
		yield return new WaitForSeconds (0.75f);
		StartCoroutine(CheckTarget3() );
	}

	IEnumerator CheckTarget1()
	{
		yield return new WaitForSeconds (0.35f);
		if (RaceManager.target1) {
			StartCoroutine (UpdateStar (tempstar));
			settlementData.dyMapInfo.target0 = true;
		}
	}

	IEnumerator CheckTarget2()
	{
		// Tested when the check starts, 0.75 seconds in, after CheckTarget1 has had 0.35 seconds
		// to increment tempstar.
		if(tempstar!=1)
		{
			yield break;
		}
		yield return new WaitForSeconds (0.35f);
		if (RaceManager.target2) {
			StartCoroutine (UpdateStar (tempstar));
			settlementData.dyMapInfo.target1 = true;
		}
	}

	IEnumerator CheckTarget3()
	{
		if(tempstar!=2)
		{
			yield break;
		}

		yield return new WaitForSeconds (0.35f);
		if (RaceManager.target3) {
			StartCoroutine (UpdateStar (tempstar));
			settlementData.dyMapInfo.target2 = true;
		}
	}


	IEnumerator UpdateStar(int num)
	{
		// num is the count before the increment, so "star"+tempstar and "target"+(num+1) refer to
		// the same position.
		tempstar ++;
		this["star"+tempstar].Set(true);

		yield return new WaitForSeconds (0.35f);
		this ["target"+(num+1)+"label"].Set (Color.yellow);
		GameAudioManager.PlayAudio ("game_count_down");

	}
	public void SaveData()
	{
		// A win pays the reward money and the race money; a loss had its race money paid in InitData.
		if(RaceManager.target)
			settlementData.playerinfo.money += settlementData.stMapInfo.rewardmoney + settlementData.money;
		settlementData.playerinfo.diamond += diamond;

		// Only a better star count is stored. That also triggers the map's achievement at index
		// id-1 and reports the sum of num over achievement entries 0 to 20 to entries 31 to 34.
		if(star != 0 && settlementData.dyMapInfo.star < star)
		{
			settlementData.dyMapInfo.star = star;
			AchievementManager.UpdateAchievementState(settlementData.stMapInfo.id-1,star);
			int sum=0;
			for(int i = 0; i < 21; i ++)
			{
				sum += AchievementManager.achievements[i].num;
			}
			AchievementManager.UpdateAchievementState (31, sum);
			AchievementManager.UpdateAchievementState (32, sum);
			AchievementManager.UpdateAchievementState (33, sum);
			AchievementManager.UpdateAchievementState (34, sum);


		}

		if(RaceManager.target)
		{
			// A win on the current map, state 1, clears its state and sets state 1 on map id+1.
			// Map 22 is left out of this and reports achievement 28 instead.
			if(settlementData.dyMapInfo.state==1 && settlementData.dyMapInfo.id!=22)
			{
				settlementData.dyMapInfo.state = 0;
				DyMapInfo dym = LocalDataService.GetDyMapInfoById(settlementData.dyMapInfo.id+1);
				dym.state = 1;
				LocalDataService.UpdateDyMap(dym);
			}

			if(settlementData.dyMapInfo.id==22)
			{
				AchievementManager.UpdateAchievementState(28,1);
			}
		}

		// "00:00.000" marks no recorded best time, so the first won time is always taken; afterwards
		// only a lower one replaces it. A lost race records no time.
		if(RaceManager.target && settlementData.dyMapInfo.btime.Equals("00:00.000"))
		{
			settlementData.dyMapInfo.btime = Tools.ParseTimeToString(settlementData.time);
		}
		else if(RaceManager.target)
			settlementData.dyMapInfo.btime = settlementData.time<Tools.ParseStringToTime(settlementData.dyMapInfo.btime)?Tools.ParseTimeToString(settlementData.time):settlementData.dyMapInfo.btime;

		LocalDataService.UpdatePlayerInfo(settlementData.playerinfo);
		LocalDataService.UpdateDyMap (settlementData.dyMapInfo);
	}


	public void BackToMenu()
	{
		GameAudioManager.PlayAudio ("ui_button");
		GameManager.isPauseToMainmenu = false;
		Loading.LoadingSceneName = "UIGame";
		Loading.EnterLoadingScene();
	}

	/// <summary>
	/// Re-reads the player from storage. A cost of 5 against sp 10 saves 5 and reloads MainGame. An
	/// sp of exactly 999 is never deducted.
	/// </summary>
	public void ReloadLevel()
	{
		GameAudioManager.PlayAudio ("ui_button");
		UIManager.instance.playerInfo = LocalDataService.GetPlayerInfo ();
		if (UIManager.instance.playerInfo.sp >= settlementData.stMapInfo.vitnum) {
			if (UIManager.instance.playerInfo.sp != 999) {
				UIManager.instance.playerInfo.sp -= settlementData.stMapInfo.vitnum;
				settlementData.playerinfo.sp -= settlementData.stMapInfo.vitnum;
				LocalDataService.UpdatePlayerInfo (UIManager.instance.playerInfo);
			}
			Loading.LoadingSceneName = "MainGame";
			Loading.EnterLoadingScene ();
		} else {
			// When sp is short, this opens the purchase box unless GameManager's copy shows 999,
			// in which case a max message appears.
			if(GameManager.playerInfo.sp!= 999){
				// 游戏内购买
				PurchaseBoxCtrl.OpenPurchaseBoxCtrl (GameManager.instance ["uiroot"].target.gameObject, 1, null, null);
			}else{
				// 消耗体力已达上限冲突   请先将体力值消耗一部分在进行关卡
				MessageBoxCtrl.ShowUp("您的体力已经达到MAX！", null);
			}
		}

	}

}
