/*
 * Shows a short tip panel for a crash penalty or a driving reward. OpenDriveInfo creates the panel
 * under the given parent, stores the tip type, adds the panel to the shared
 * MainGameUICtrl.driveInfos list and calls Init. Init sets the panel's title, title colour and
 * info text for that type, then runs the base setup. PlayAnim slides the panel in, holds it,
 * slides it off, and then removes it from the list and closes it.
 */
using UnityEngine;
using System.Collections;

public class DriveInfo : GameCtrlBase {

	private MainGameUICtrl.TipsType tipstype;

	public static GameObject OpenDriveInfo(GameObject _parent, MainGameUICtrl.TipsType _tipstype)
	{
		GameObject driveinfo = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/DriveInfo"));
		driveinfo.name = "DriveInfo";
		DriveInfo di = driveinfo.GetComponent<DriveInfo>();
		// Set before Init runs, because Init's switch reads this field to choose the texts.
		di.tipstype = _tipstype;
		// The panel joins the list before its animation plays, because PlayAnim reads the list
		// count and removes the panel again at the end.
		MainGameUICtrl.driveInfos.Add(di);
		di.Init();
		return driveinfo;
	}

	protected override void Init ()
	{
		// Penalty tips get red titles and reward tips get yellow ones; any type not listed here
		// leaves all three fields untouched.
		switch(tipstype)
		{
		case MainGameUICtrl.TipsType.police:
			this["title"].Set("能量惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击警车");
			break;
		case MainGameUICtrl.TipsType.truck:
			this["title"].Set("死亡惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击卡车");
			break;
		case MainGameUICtrl.TipsType.taxi:
			this["title"].Set("金钱惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击出租车");
			break;
		case MainGameUICtrl.TipsType.bus:
			this["title"].Set("速度惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击公交车");
			break;
		case MainGameUICtrl.TipsType.ai:
			this["title"].Set("能量奖励");
			this["titlecolor"].Set(Color.yellow);
			this["info"].Set("撞击对手");
			break;
		case MainGameUICtrl.TipsType.wall:
			this["title"].Set("速度惩罚");
			this["titlecolor"].Set(Color.red);
			this["info"].Set("撞击护栏");
			break;
		case MainGameUICtrl.TipsType.speedup:
			this["title"].Set("速度奖励");
			this["titlecolor"].Set(Color.yellow);
			this["info"].Set("获得加速");
			break;
		case MainGameUICtrl.TipsType.drift:
			this["title"].Set("能量奖励");
			this["titlecolor"].Set(Color.yellow);
			this["info"].Set("漂移");
			break;
		}
		base.Init();
	}

	public IEnumerator PlayAnim()
	{
		TweenPosition tp1 = UITweener.Begin<TweenPosition>(gameObject,0.25f);
		tp1.from = new Vector3(0,-185,0);
		tp1.to = new Vector3(1200,-185,0);
		// The hold time depends on the queue: with only this tip listed it stays 1.25 s, but with
		// two or more listed it leaves after 0.5 s.
		if(MainGameUICtrl.driveInfos.Count < 2)
		{
			yield return new WaitForSeconds(1.25f);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		TweenPosition tp2 = UITweener.Begin<TweenPosition>(gameObject,0.25f);
		tp2.from = new Vector3(1200,-185,0);
		tp2.to = new Vector3(1800,-185,0);	
		yield return new WaitForSeconds(0.25f);
		// The panel is removed from the list before it closes, so later tips no longer count it
		// when they pick their hold time.
		MainGameUICtrl.driveInfos.Remove(GetComponent<DriveInfo>());
		this.Close();
	}

}
