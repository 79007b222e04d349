/*
 * Drives one pickup or obstacle placed on the track while a race is running. Trigger contacts are
 * handled by item type: coins add to the money display and fly to the coin counter, walls break,
 * speed zones boost the player or an AI, oil barrels damage the current car and explode, and
 * targets count crash hits toward a win or a loss at 30. The itemIsGet flag makes coin, barrel and
 * target effects fire once per item, and those paths end by destroying the object, some after a
 * delay so effects can play. Coins can also be pulled toward a magnet-equipped car each frame.
 */
using UnityEngine;
using System.Collections;

public class SceneItemCtrl : MonoBehaviour {
	public enum ItemType {
		Coin,
		DestroyWall,
		SpeedUpZone,
		OilBarrel,
		Target
	}
	
	public enum CoinType {
		GoldenCoin,
		SilverCoin,
		MetalCoin,
		Null
	}
	
	public ItemType type;
	public CoinType coinType;
	/// <summary>
	/// Set on the first accepted coin, barrel or target contact so later trigger calls return
	/// early; walls and speed zones do not set it.
	/// </summary>
	private bool itemIsGet;
	/// <summary>
	/// Latches true once a magnet car comes within range and is not reset here, so the coin keeps
	/// homing even if the car moves away.
	/// </summary>
	private bool isAdsorbing;
	private float distance;

	// Update is called once per frame
	private void Update () {
		if(GameManager.currentCar.isDead || !GameManager.isGaming){
			return;
		}
		
		if(type == ItemType.Coin){
			if(GameManager.currentCar.isMagnet && !isAdsorbing){ 
				distance = Vector3.Distance(this.transform.position,GameManager.currentCar.transform.localPosition);
				if(distance <= SceneItemManager.adsorbDistance){
					isAdsorbing = true;
				}
			}	
		}
		
		if (isAdsorbing) {
		    CoinDisappear ();
		}
	}
	
	private void OnTriggerEnter(Collider other){
		if(!GameManager.isGaming){
			return;
		}
		
		if(itemIsGet){
			return;
		}
		
		switch(type){
		case ItemType.Coin:
			if(other.tag.Equals("Car")){
				// Marked before the UI and destroy calls so a second contact on the car cannot
				// count the coin again.
				itemIsGet = true;
				// All three coin kinds show the same value, RaceManager.coin + 1.
				switch(coinType){
				case CoinType.GoldenCoin:
					MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
					break;
				case CoinType.SilverCoin:
					MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
					break;
				case CoinType.MetalCoin:
					MainGameUICtrl.instance.ShowGameMoney(RaceManager.coin + 1);
					break;
				}

				GameAudioManager.PlayAudio("game_get_coin");
				
				// The UI copy is built before this object is destroyed because it reads this
				// transform's world position.
				CoinAnimation();
				Destroy(this.gameObject);
			}
			break;
		case ItemType.DestroyWall:
			// Map 8 only plays a rail sound; maps 6 and 7 play glass breaking and, for a contact
			// tagged Collider, swap the intact child 0 for the shattered child 1.
			if(GameManager.stMapInfo.st_id == 8)
			{
				GameAudioManager.PlayBGM("game_moscow_rail_breaking");
			}else if(GameManager.stMapInfo.st_id == 6 || GameManager.stMapInfo.st_id == 7)
			{
				GameAudioManager.PlayBGM("game_glass_breaking");
				if(type == ItemType.DestroyWall)
				{//碰撞触发时，需要动画显示 0 缓存 的玻璃帘破碎动画
					if(other.tag.Equals("Collider"))
					{
						NGUITools.SetActive(transform.GetChild(0).gameObject,false);
						NGUITools.SetActive(transform.GetChild(1).gameObject,true);			
						Rigidbody[] rb = transform.GetChild(1).GetComponentsInChildren<Rigidbody>();
						foreach(Rigidbody rbd in rb)
						{
							// Each shard is pushed backward along its own forward axis with a
							// force of 750.
							rbd.AddForce(-rbd.transform.forward * 750);
						}
						StartCoroutine(DestroyWall());
					}
					
				}
			}
			// Disabled on any wall contact on every map, so the wall triggers once; the object
			// itself is destroyed only on the glass path.
			collider.enabled = false;
			break;
		case ItemType.SpeedUpZone:
			if(other.tag.Equals("Car")){
				DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject,MainGameUICtrl.TipsType.speedup);
				// When isSpeedUpZone is already set, the running boost is stopped instead of a new
				// one being started.
				if(!EffectManager.isSpeedUpZone){
					EffectManager.instance.StartSpeedUpCoroutine();
				}else{
					EffectManager.instance.StopSpeedUpCoroutine();
				}

				GameAudioManager.PlayBGM("game_item_speedup");
			}else if(other.tag.Equals("CarAI")){
				StartCoroutine(other.GetComponent<CarAICtrl>().CarSpeedingUp());
			}
			break;
		case ItemType.OilBarrel:
			if(other.tag.Equals("Car") || other.tag.Equals("CarAI")){
				itemIsGet = true;
				StartCoroutine(OilBarrelBoom(other));
			}
			break;
		case ItemType.Target:
			if((other.name.Equals("pengzhuang") || other.name.Equals("Car") || other.name.Equals("CarAI"))){
				// Set in every game type, so outside Crash mode a target stops reacting after its
				// first hit without counting it.
				itemIsGet = true;
				if(GameManager.gameType == GameManager.GameType.Crash){
					StartCoroutine(DestroyTarget());
					// && binds tighter than ||, so this reads as a pengzhuang hit whose owner
					// three parents up is tagged Car, or the Car object itself.
					if(other.name.Equals("pengzhuang") && other.transform.parent.parent.parent.tag.Equals("Car") || other.name.Equals("Car")){//玩家撞到
						GameManager.playerCrashItemNum ++;
						GameAudioManager.PlayBGM("game_item_target");
					}else if(other.name.Equals("pengzhuang") && other.transform.parent.parent.parent.tag.Equals("CarAI") || other.name.Equals("CarAI")){//AI撞到
						GameManager.aiCrashItemNum ++;
					}
					
					MainGameUICtrl.instance.UpdateCrashUI();
					// The player's count is checked first; reaching 30 ends the race as a win,
					// while the AI reaching 30 ends it as a crash failure.
					if(GameManager.playerCrashItemNum >= 30){
						RaceManager.instance.RaceSuccessed();
					}else if(GameManager.aiCrashItemNum >= 30){
						RaceManager.failedType = RaceManager.FailedType.Crash;
						RaceManager.instance.RaceFailed();
					}
				}
			}
			break;
		}
	}
	
	private void CoinDisappear(){
		// Moves a fraction Time.deltaTime * 20 of the remaining gap each frame; at 60 fps that is
		// about a third of the gap per frame.
		transform.position = Vector3.Lerp(transform.position,GameManager.currentCar.transform.position,Time.deltaTime * 20);
	}
	
	private void CoinAnimation(){
		// Clones the coin prefab under the UI root and strips its collider and this script so the
		// copy is display only and cannot be picked up.
		GameObject coin = NGUITools.AddChild(GameManager.instance["uiroot"].target.gameObject,Resources.Load<GameObject>("Scene/Items/Coin"));
		Destroy(coin.GetComponent<SphereCollider>());
		Destroy(coin.GetComponent<SceneItemCtrl>());
		
		Transform[] ts = coin.GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(!t.name.Equals("orange_halo")){
				t.gameObject.layer = LayerMask.NameToLayer("UI");	
			}
		}
		coin.transform.localScale = Vector3.one * 50;
		Vector3 screenPos = Camera.allCameras[1].WorldToScreenPoint(transform.position);
		// The screen position is made relative to the screen centre: on a 1280x720 screen a point
		// at (640, 360) lands at (0, 0).
		coin.transform.localPosition = new Vector3(screenPos.x - Screen.width / 2,screenPos.y - Screen.height / 2,0);

		// Both tweens run 0.4 seconds, so the coin shrinks from 50 to 0 while flying to the coin
		// text; the copy is destroyed when the position tween finishes.
		TweenPosition position = UITweener.Begin<TweenPosition>(coin,0.4f);
		position.from = coin.transform.localPosition;
		position.to = MainGameUICtrl.instance.coinTextPos;
		
		TweenScale scale = UITweener.Begin<TweenScale>(coin,0.4f);
		scale.from = Vector3.one * 50;
		scale.to = Vector3.zero;
		
		position.AddOnFinished(new EventDelegate(delegate{
			Destroy(coin);
		}));
		
	}
	
	private IEnumerator DestroyWall(){
		yield return new WaitForSeconds(1f);
		Destroy(this.gameObject);
	}
	
	private IEnumerator OilBarrelBoom(Collider other){
		float distance = Vector3.Distance(transform.position,GameManager.currentCar.transform.position);
		// Player hits deal 20 and AI hits 10, scaled by damagePassiveBonus and truncated to int,
		// so 20 with a bonus of 0.75 costs 15 HP.
		int damage = other.tag.Equals("Car") ? 20 : 10;
		// Reads as a player hit, or an AI hit within 5 units of the player; either way the damage
		// lands on GameManager.currentCar and is skipped while its shield is up.
		if(other.tag.Equals("Car") || other.tag.Equals("CarAI") && distance <= 5){
			if(!GameManager.currentCar.isShield){
				if(other.tag.Equals("Car")){
					CarCamera.instance.shake = 0.15f;
					
					GameAudioManager.PlayBGM("game_item_youtong");
					GameManager.currentCar.rigidbody.velocity *= 0.85f;				
				}else if(other.tag.Equals("CarAI") && distance <= 5){
					CarCamera.instance.shake = 0.1f;
				}
				
				CarCamera.instance.shakeSwitch = true;
				
				int tempHp = GameManager.currentCar.curHp;
				GameManager.currentCar.curHp -= (int)(damage * GameManager.currentCar.damagePassiveBonus);
				GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
				GameManager.currentCar.OnHPChange();
						
				StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
				
				MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
				// Energy gained is half the HP actually lost, times energyPassiveBonus, over 60:
				// losing 20 HP with a bonus of 1 gives 20 * 0.5 / 60, about 0.17.
				MainGameUICtrl.instance.ShowGameEnergybar((tempHp - GameManager.currentCar.curHp) * 0.5f * GameManager.currentCar.energyPassiveBonus / 60);
			}
		}
		
		if(GameManager.currentCar.curHp <= 0){
			StartCoroutine(GameManager.currentCar.CarDestroy());
		}
		
		EffectManager.ShowOilBoomEffect(gameObject);
		// The 2 second wait lets the explosion effect play before the barrel is removed.
		yield return new WaitForSeconds(2f);
		
		Destroy(this.gameObject);
	}
	
	private IEnumerator DestroyTarget(){
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
		// Turns off the first particle system found under the target, then removes the target
		// after 2 seconds.
		NGUITools.SetActive(ps.gameObject,false);
		yield return new WaitForSeconds(2f);
		Destroy(this.gameObject);
	}
}
