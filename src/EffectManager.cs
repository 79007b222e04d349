/*
 * Spawns, times and removes the visual and sound effects for crashes, drifting, scraping and
 * pickups. Static fields hold the effects that are live now, so later calls can find and destroy
 * them. Flags on GameManager.currentCar are set when an effect starts and cleared when it ends.
 * The timed effects are coroutines that the caller must start: they grow the effect, pull
 * CarCamera back, hold, then reverse. The speed-up-zone coroutines are instance methods started by
 * name on the instance set in Start, so StopSpeedUpCoroutine can stop one of them and hand over to
 * the other.
 */
using System;
using UnityEngine;
using System.Collections;


public class EffectManager : GameCtrlBase {

	/// <summary>
	/// Holds the most recent broken, oil-boom and boom effect objects; each new call replaces the
	/// field.
	/// </summary>
	public static GameObject broken;
	public static GameObject oilboom;
	public static GameObject boom = null;
	
	/// <summary>
	/// go1 and go2 are the empty marker objects made by CalcCollisionDirection; they stay in the
	/// scene until DestroyFrictionEffect removes them.
	/// </summary>
	private static GameObject go1;
	private static GameObject go2;
	private static GameObject friction;
	/// <summary>
	/// The looping scrape sound. It is stopped by destroying the object that PlayLoopBGM returns.
	/// </summary>
	public static GameObject frictionBgm;
	
	public static GameObject drift;
	/// <summary>
	/// A non-null driftBgm also means a drift is already in progress, so ShowDriftEffect opens the
	/// drift tip only once per drift.
	/// </summary>
	public static GameObject driftBgm;
	
	/// <summary>
	/// These two flags tell StopSpeedUpCoroutine which zone coroutine is running.
	/// </summary>
	public static bool isSpeedUpZone = false;
	public static GameObject speedUpZone;
	public static bool isSpeedingUpZone = false;

    #region

	public static void ShowBoomEffect(GameObject body,CarBase car)
	{
        // The camera target is cleared only when the player's own car is hit; wrecks of other cars
        // leave the camera alone.
        if (car == GameManager.currentCar)
        {
			CarCamera.instance.target = null;
        }

		boom = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Boom"));
		boom.transform.localPosition = new Vector3(0,-0.3f,0);
		boom.transform.localEulerAngles = new Vector3(-90,0,0);
		//车死亡时前车窗的材质变化
        MeshRenderer mr = car.onSceneItems[0].Value.target.GetComponentInChildren<MeshRenderer>();
        Material[] mats = mr.materials;
		Texture2D tex = Resources.Load<Texture2D>("Effects/cardeadglass");
		Color co = Color.white;
		Shader sh = Shader.Find("Transparent/Diffuse");
        for (int i = 0; i < mats.Length; i++)
        {
            // Materials are picked by a substring of their name.
            if (mats[i].name.Contains("boli"))
            {
                mats[i].mainTexture = tex;
                mats[i].SetColor("_Color",co);
				mats[i].shader = sh;
            }
        }
	}
	public static void DestroyBoomEffect()
	{
		boom = null;
		Destroy(boom);
	}

	public static void ShowBrokenEffect(GameObject body,CarBase car)
	{
        if (car == GameManager.currentCar)
        {
			CarCamera.instance.target = null;
        }
		broken = NGUITools.AddChild(body, Resources.Load<GameObject>("Effects/Broken"));
		broken.transform.localPosition = new Vector3(0,-0.3f,0);
		broken.transform.localEulerAngles = new Vector3(-90,0,0);

		//车死亡时的灰色车身材质变化和前车窗的材质变化
        MeshRenderer mr = car.onSceneItems[0].Value.target.GetComponentInChildren<MeshRenderer>();
        Material[] mats = mr.materials;
		Texture2D tex = Resources.Load<Texture2D>("Effects/cardeadglass");
		Color col = new Color(1,1,1);
		// A light grey tint of about 0.78 per channel for the windows and lights.
		Color co = new Color(200.0f/255.0f,200.0f/255.0f,200.0f/255.0f);
		Shader sh = Shader.Find("Transparent/Diffuse");
        for (int i = 0; i < mats.Length; i++)
        {
            if (mats[i].name.Contains("cheshen"))
            {
				// The body colour is read back and darkened by 0.15 per channel, so a 0.9 channel
				// becomes 0.75; a second call darkens the same material again.
				col = mats[i].GetColor("_Color");
				col.r -= 0.15f;
				col.g -= 0.15f;
				col.b -= 0.15f;
				mats[i].SetColor("_Color",col);
            }
            else if(mats[i].name.Contains("boli") || mats[i].name.Contains("chedeng"))
            {
                mats[i].mainTexture = tex;
                mats[i].shader = sh;
                mats[i].SetColor("_Color",co);
            }
        }
	}
	public static void DestroyBrokenEffect()
	{
		broken = null;
		Destroy(broken);
	}

	/// <summary>
	/// Uses the same Boom prefab and offset as ShowBoomEffect, but does not touch the camera or the
	/// materials.
	/// </summary>
	public static void ShowOilBoomEffect(GameObject parent)
	{
		oilboom = NGUITools.AddChild(parent,Resources.Load<GameObject>("Effects/Boom"));
		oilboom.transform.localPosition = new Vector3(0,-0.3f,0);
		oilboom.transform.localEulerAngles = new Vector3(-90,0,0);
	}

	#endregion
	//车剐蹭的碰撞效果
	public static void ShowFrictionEffect(GameObject frictionRoot, Vector3 size, Vector3 point1, Vector3 point2,CarBase car)
	{
		// An earlier friction effect is removed first, so its objects are not left behind.
		DestroyFrictionEffect();
		GameManager.currentCar.isFrict = true;
		// The sign of x tells which side of the car the contact lies on. With size.x = 2, a
		// positive x puts the flame at local x = +1, on the right edge, and a negative x puts it
		// at -1.
		Vector3 localPos = CalcCollisionDirection(frictionRoot,point1,point2,car);
		friction = NGUITools.AddChild(frictionRoot, Resources.Load<GameObject>("Effects/Flame"));
		friction.transform.localPosition = localPos.x > 0 ? new Vector3(size.x/2f,0.35f,0.145f):new Vector3(-size.x/2f,0.35f,0.145f);
		friction.transform.localEulerAngles = new Vector3(0, 180, 0);
		friction.transform.localScale = new Vector3(-0.0165f,0.218f,1f);

		if(frictionBgm != null)
		{
			Destroy(frictionBgm);
			frictionBgm = null;
		}
		frictionBgm = GameAudioManager.PlayLoopBGM("game_crash_frictional");
	}

	public static void DestroyFrictionEffect()
	{
		Destroy(frictionBgm);
		frictionBgm = null;
		GameManager.currentCar.isFrict = false;
		Destroy(go1);
		Destroy(go2);
		Destroy(friction);
	}

	/// <summary>
	/// Both markers sit under frictionRoot at the two contact points and share the car's rotation.
	/// The result is point2 in go1's local frame, so if point2 lies 1 unit to the car's right of
	/// point1, x comes out positive.
	/// </summary>
	public static Vector3 CalcCollisionDirection(GameObject frictionRoot, Vector3 point1,Vector3 point2,CarBase car)
	{
		go1 = new GameObject();
		go1.transform.parent = frictionRoot.transform;
		go1.transform.position = point1;
		go1.transform.rotation = car.transform.rotation;
		
		go2 = new GameObject();
		go2.transform.parent = frictionRoot.transform;
		go2.transform.position = point2;
		go2.transform.rotation = car.transform.rotation;
		
		return  go1.transform.InverseTransformPoint(go2.transform.position);
	}

	#region

	public static void ShowDriftEffect(GameObject body)
	{
		GameManager.currentCar.isDrift = true;
		// The trail is created at the car's position, then parented to the body and reset to its
		// origin, scale and rotation. Every call replaces the drift field with the new trail.
		drift = Instantiate(Resources.Load<GameObject>("Effects/Drift"), GameManager.currentCar.transform.position,Quaternion.identity) as GameObject;
		drift.transform.parent = body.transform;
		drift.transform.localPosition = Vector3.zero;
		drift.transform.localEulerAngles = Vector3.zero;
		drift.transform.localScale = Vector3.one;
		// Repeated calls during one drift each add a trail, but the loop sound and tip start only
		// on the first call.
		if(driftBgm == null)
		{
			driftBgm = GameAudioManager.PlayLoopBGM("game_drift"); 
			DriveInfo.OpenDriveInfo (MainGameUICtrl.instance["driveinfos"].target.gameObject,MainGameUICtrl.TipsType.drift);
		}
	}

	public static IEnumerator DestroyDriftEffect()
	{
		GameManager.currentCar.isDrift = false;
		Destroy(driftBgm);
		driftBgm = null;
		DestroyDriftAudioEffect();
		// Moving the trail to carroot leaves it on the road for 2 s instead of following the car.
		// This trail is kept here, since a new drift may replace drift within the 2 s.
		GameObject trail = drift;
		if(drift != null)
		{
			// Moving the trail from the body to carroot keeps its world position, so the car
			// drives away from it.
			drift.transform.parent = GameManager.instance["carroot"].target.transform;
		}
		yield return new WaitForSeconds (2.0f);
		Destroy(trail);
	}

	public static void DestroyDriftAudioEffect()
	{
		Destroy(driftBgm);
		driftBgm = null;
	}

	public static IEnumerator ShowDriftSpeedUpEffect(GameObject body,CarBase car)
	{
		// The guard stops boosts from stacking. The flag clears only after the whole sequence,
		// about 3.5 s or more.
		if (GameManager.currentCar.isDriftSpeedUp) yield break;
		GameManager.currentCar.isDriftSpeedUp = true;
		GameObject driftSpeedUp = Instantiate(Resources.Load<GameObject>("Effects/DriftSpeedUp"), GameManager.currentCar.transform.position,Quaternion.identity) as GameObject;
		driftSpeedUp.transform.parent = body.transform;
		driftSpeedUp.transform.localPosition = new Vector3 (0.3f, 0.25f, -1.2f);
		driftSpeedUp.transform.localEulerAngles = Vector3.zero;
		driftSpeedUp.transform.localScale = Vector3.one;
        // driftCorrected stays at 1.25 for the boost and goes back to 1 before the camera returns.
        car.driftCorrected = 1.25f;
		float dis = 0.0f;
		// dis rises by 0.025 per step up to 0.5, which is about 20 steps of 0.06, so the camera
		// moves out about 1.2. The return loop takes about 10 steps of 0.12 to move it back by the
		// same amount. WaitForSeconds resumes no earlier than the next frame, so the real duration
		// depends on frame rate.
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			dis += 0.025f;
			CarCamera.instance.distance += 0.06f;
			CarCamera.instance.targetDistance += 0.06f;
			if(dis>=0.5f)break;
		}
		yield return new WaitForSeconds(3.0f);
		Destroy(driftSpeedUp);
        car.driftCorrected = 1f;
		dis = 0.0f;
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			dis += 0.05f;
			CarCamera.instance.distance -= 0.12f;
			CarCamera.instance.targetDistance -= 0.12f;
			if(dis>=0.5f)break;
		}

		GameManager.currentCar.isDriftSpeedUp = false;
	}

	public static IEnumerator ShowFrictByCarEffect(Vector3 point)
	{
		// The effect is placed at point relative to carroot, then reparented to the player's body
		// keeping its world position, so it follows the car for 0.5 s.
		GameObject frictByCar = NGUITools.AddChild(GameManager.instance["carroot"].target.gameObject, Resources.Load<GameObject>("Effects/Frict"));
		frictByCar.transform.localPosition = point;
		frictByCar.transform.parent = GameManager.currentCar["body"].target.transform;
		yield return new WaitForSeconds(0.5f);
		Destroy(frictByCar);
	}

	public static IEnumerator ShowNOSEffect(GameObject nosGasRoot,CarBase car )
	{
		//计数收集的狗粮
		MainGameUICtrl.instance.ShowItemCount();
		//显示技能蒙版
		MainGameUICtrl.instance.SkillMask(5);
		//车拖拽变成之前的1.25倍,最大速度,加速快
		GameObject nosGas = NGUITools.AddChild(nosGasRoot,Resources.Load<GameObject>("Effects/NOSGas"));
        // nos stays at 1.25 for the grow phase plus 5 s. It resets before the camera pull-in,
        // while ShowSpeedUpEffect resets it after.
        car.nos = 1.25f;
        float z = 0f;
		float dis = 0.0f;
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			// The flame's z scale grows by 0.2 per step until it reaches at least 1.2, which takes
			// about six steps; the camera keeps moving for the whole loop.
			if(nosGas.transform.localScale.z < 1.2f)
			{
				z += 0.2f;
				nosGas.transform.localScale = new Vector3(1,1,z);
			}
			dis += 0.025f;
			CarCamera.instance.distance += 0.06f;
			CarCamera.instance.targetDistance += 0.06f;
			if(dis>=0.5f)break;
		}
		yield return new WaitForSeconds(5f);
		Destroy (nosGas);
		//车拖拽变成1,速度,加速变正常状态
        car.nos = 1f;

		dis = 0.0f;
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			dis += 0.05f;
			CarCamera.instance.distance -= 0.12f;
			CarCamera.instance.targetDistance -= 0.12f;
			if(dis>=0.5f)break;
		}

	}

	public static IEnumerator ShowFixEffect(GameObject body)
	{
		//计数收集的狗粮
		MainGameUICtrl.instance.ShowItemCount();
		//车的hp增加
		GameManager.currentCar.curHp +=(int)(GameManager.currentCar.maxHp*0.3f*GameManager.currentCar.healPassiveBonus);
		//加完后和最大值比较,取最小
		GameManager.currentCar.curHp = GameManager.currentCar.curHp >= GameManager.currentCar.maxHp?GameManager.currentCar.maxHp:GameManager.currentCar.curHp;
		GameManager.currentCar.OnHPChange();
		MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
		//显示技能蒙版
		MainGameUICtrl.instance.SkillMask(1.5f);
		GameObject fix = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/Fix"));
		fix.transform.localScale = new Vector3(0,0,0);
		float z = 0.0f;
		while (true)
		{
			yield return new WaitForFixedUpdate();
			// The scale grows by 0.05 each physics step to 1, about 20 steps. After 1 s it shrinks
			// by 0.075 until it is at or below zero, and then the object is destroyed.
			if(fix.transform.localScale.x < 1)
			{
				z += 0.05f;
				fix.transform.localScale = new Vector3(z,z,z);
			}
			else  break;
		}
		yield return new WaitForSeconds(1f);
		while (true)
		{
			yield return new WaitForFixedUpdate();
			if(fix.transform.localScale.x > 0)
			{
				z -= 0.075f;
				fix.transform.localScale = new Vector3(z,z,z);
			}
			else break;
		}  
		Destroy(fix);

	}
	public static IEnumerator ShowMagnetEffect(GameObject body)
	{
		// isMagnet and the larger pull radius of 15 last for the grow, the 4.5 s hold and the
		// shrink; the radius then goes back to 2.
		GameManager.currentCar.isMagnet = true;
		//计数收集的狗粮
		MainGameUICtrl.instance.ShowItemCount();
		//变大分数道具的引力能吸附的距离
		SceneItemManager.adsorbDistance = 15;
		//显示技能蒙版
		MainGameUICtrl.instance.SkillMask(5);
		GameObject magnet = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/Magnet"));
		magnet.transform.localScale = new Vector3(0,0,0);
		float z = 0.0f;
		while (true)
		{
			yield return new WaitForFixedUpdate();
			if(magnet.transform.localScale.x < 1)
			{
				z += 0.05f;
				magnet.transform.localScale = new Vector3(z,z,z);
			}
			else  break;
		}
		yield return new WaitForSeconds(4.5f);
		while (true)
		{
			yield return new WaitForFixedUpdate();
			if(magnet.transform.localScale.x > 0)
			{
				z -= 0.075f;
				magnet.transform.localScale = new Vector3(z,z,z);
			}
			else break;
		}  
		GameManager.currentCar.isMagnet = false;
		Destroy(magnet);
		//变小引力的距离
		SceneItemManager.adsorbDistance = 2;

	}
	public static IEnumerator ShowDashEffect(GameObject body)
	{
        // isDash clears when the 5 s hold ends, before the camera has moved back in.
        GameManager.currentCar.isDash = true;

		//显示技能蒙版
		MainGameUICtrl.instance.SkillMask(5);
		GameObject dash = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/Dash"));
		dash.transform.localPosition = new Vector3(0.483f,0.225f,0.555f);
		dash.transform.localScale = new Vector3(1.216218f,0.2033026f,0);
		float z = 0.0f;
		float dis = 0.0f;
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			if(dash.transform.localScale.z < 1.2f)
			{
				z += 0.05f;
				dash.transform.localScale = new Vector3(1.216218f,0.2033026f,z);
			}
			dis += 0.025f;
			// The camera moves out by a smaller amount here: about 20 steps of 0.015 gives 0.3,
			// and the return loop takes back about 0.3.
			CarCamera.instance.distance += 0.015f;
			CarCamera.instance.targetDistance += 0.015f;
			if(dis>=0.5f)break;
		}
		yield return new WaitForSeconds(5f);
        GameManager.currentCar.isDash = false;
		Destroy(dash);
		dis = 0.0f;
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			dis += 0.05f;
			CarCamera.instance.distance -= 0.03f;
			CarCamera.instance.targetDistance -= 0.03f;
			if(dis>=0.5f)break;
		}
	}

	public static IEnumerator ShowSpeedUpEffect(GameObject body,CarBase car)
	{
		//显示技能蒙版
		MainGameUICtrl.instance.SkillMask(5);
		GameObject speedUp = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/SpeedUp"));
		speedUp.transform.localPosition = new Vector3(0.288f,0.227f,-1.033f);
		speedUp.transform.localScale = new Vector3(1,1,0);
		car.nos = 1.25f;
		float z = 0.0f;
		float dis = 0.0f;
		while (true)
		{
			// The grow loop waits on physics steps, but the return loop below waits on timed
			// steps.
			yield return new WaitForFixedUpdate();
			if(speedUp.transform.localScale.z < 1)
			{
				z += 0.05f;
				speedUp.transform.localScale = new Vector3(1,1,z);
			}
			dis += 0.025f;
			CarCamera.instance.distance += 0.06f;
			CarCamera.instance.targetDistance += 0.06f;
			if(dis>=0.5f)break;
		}
		yield return new WaitForSeconds(5f);
		Destroy(speedUp);
		dis = 0.0f;
		while (true)
		{
			yield return new WaitForSeconds(1f/100f);
			dis += 0.05f;
			CarCamera.instance.distance -= 0.12f;
			CarCamera.instance.targetDistance -= 0.12f;
			if(dis>=0.5f)break;
		}
		// nos is reset only after the camera has returned.
		car.nos = 1f;
	}

	public static IEnumerator ShowFreezeEffect(GameObject body)
	{
		//显示技能蒙版
		MainGameUICtrl.instance.SkillMask(2.5f);
		GameObject freeze = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/Freeze"));
		yield return new WaitForSeconds(0.9f);
		Destroy(freeze);
	}
	public static IEnumerator ShowFreezedEffect(GameObject body,CarAICtrl carAI)
	{
		carAI.isFreezed = true;
		GameObject freezed = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/Freezed"));
		// Drag is 0.6 for 2.5 s and is then set to 0, not to whatever it was before.
		carAI.rigidbody.drag = 0.6f;//减速效果
		yield return new WaitForSeconds(2.5f);
		carAI.rigidbody.drag = 0;
		Destroy(freezed);
		carAI.isFreezed = false;
	}

	public static IEnumerator ShowShieldEffect(GameObject body)
	{
		GameManager.currentCar.isShield = true;
		// The mask and the shield both last 10 × timePassiveBonus seconds; a bonus of 1.5 gives 15
		// s.
		MainGameUICtrl.instance.SkillMask(10 * GameManager.currentCar.timePassiveBonus);
		GameObject shield = NGUITools.AddChild(body,Resources.Load<GameObject>("Effects/Shield"));
		yield return new WaitForSeconds(10 * GameManager.currentCar.timePassiveBonus);
		Destroy(shield);
		GameManager.currentCar.isShield = false;
	}

	#endregion

	public IEnumerator ShowSpeedUpZoneEffect()//加速区域
	{
		// The effect runs only when no zone effect exists. It moves distance alone, not
		// targetDistance: out by about 0.3, then back by about 0.3.
		if (speedUpZone == null)
		{
			GameManager.currentCar.speedCorrected = 1.25f;
			isSpeedUpZone = true;
			speedUpZone = NGUITools.AddChild(GameManager.currentCar["body"].target.gameObject, Resources.Load<GameObject>("Effects/SpeedUpZone"));
			speedUpZone.transform.localPosition = new Vector3(0.288f, 0.227f, -1.033f);
			speedUpZone.transform.localScale = new Vector3(1, 1, 0);
			float dis = 0.0f;
			float z = 0.0f;
			while (true)
			{
				yield return new WaitForSeconds(1f/100f);
				if (speedUpZone.transform.localScale.z < 1)
				{
					z += 0.05f;
					speedUpZone.transform.localScale = new Vector3(1, 1, z);
				}
				dis += 0.025f;
				speedUpZone.transform.localScale = new Vector3(1, 1, z);
				CarCamera.instance.distance += 0.015f;
				if (dis >= 0.5f) break;
			}
			yield return new WaitForSeconds(5f);
			dis = 0.0f;
			while (true)
			{
				yield return new WaitForSeconds(1f/100f);
				dis += 0.05f;
				CarCamera.instance.distance -= 0.03f;
				if (dis >= 0.5f) break;
			}
			Destroy(speedUpZone);
			speedUpZone = null;
			GameManager.currentCar.speedCorrected = 1f;
			isSpeedUpZone = false;
		}
	}

	/// <summary>
	/// This one is driven by the camera instead of step counts. It moves distance out until it
	/// passes targetDistance, holds 5 s, then pulls it in until it falls below targetDistance −
	/// 0.5. It also destroys any zone object left behind when ShowSpeedUpZoneEffect was stopped
	/// early.
	/// </summary>
	public IEnumerator ShowSpeedingUpZoneEffect()//加速完但在加速区域的相机
	{
		isSpeedUpZone = true;
		isSpeedingUpZone = true;
		GameManager.currentCar.speedCorrected = 1.25f;
		while (true)
		{
			yield return new WaitForSeconds(1f / 100f);
			if (CarCamera.instance.distance <= CarCamera.instance.targetDistance)
			{
				CarCamera.instance.distance += 0.015f;
			}
			else
			{
				break;
			}
		}
		yield return new WaitForSeconds(5f);
		while (true)
		{
			yield return new WaitForSeconds(1f / 100f);
			if (CarCamera.instance.distance >= CarCamera.instance.targetDistance - 0.5f)
			{
				CarCamera.instance.distance -= 0.03f;
			}
			else
			{
				break;
			}
		}
		Destroy(speedUpZone);
		speedUpZone = null;
		GameManager.currentCar.speedCorrected = 1f;
		isSpeedUpZone = false;
		isSpeedingUpZone = false;
	}

	private void Start()
	{
		// Sets the static instance here, so it stays null until Start has run. Starting a
		// coroutine by string works only with instance methods, and StopCoroutine by string stops
		// only coroutines that were started by string.
		instance = this;
	}

	public void StartSpeedUpCoroutine()
	{
		StartCoroutine("ShowSpeedUpZoneEffect");
	}

	public void StopSpeedUpCoroutine()
	{
		// If the first zone coroutine is running, it is stopped part-way and the speeding-up
		// coroutine takes over. If that one is already running, it restarts, so its 5 s hold
		// begins again. With no zone active, nothing happens.
		if (isSpeedUpZone && !isSpeedingUpZone)
		{
			StopCoroutine("ShowSpeedUpZoneEffect");
			StartCoroutine("ShowSpeedingUpZoneEffect");
		}
		else if (isSpeedUpZone && isSpeedingUpZone)
		{
			StopCoroutine("ShowSpeedingUpZoneEffect");
			StartCoroutine("ShowSpeedingUpZoneEffect");
		}
	}

	public static EffectManager instance;
}
