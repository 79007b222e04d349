/*
 * Fills the track with scene items when the scene starts. Each root carrying this component picks
 * its job by its GameObject name in Start and spawns one prefab from Resources under every
 * transform below it, not only direct children, so placement is authored as empty markers. The
 * Coins root also restarts and counts coinNum, and every Start resets the static adsorbDistance
 * that SceneItemCtrl reads for magnet pickup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneItemManager : GameCtrlBase {
	public static SceneItemManager instance;
	public static int id;
	public static int coinNum;
	public static float adsorbDistance = 2f;
	
	// Use this for initialization
	void Start () {
		instance = this;
		
		adsorbDistance = 2f;
		
		switch(name){
		case "Coins":
			// Only the coin root counts coins, so only it starts the count again.
			coinNum = 0;
			InitSceneCoins();
			break;
		case "SpeedUpZones":
			break;
		case "YouTongs":
			InitSceneBarrels();
			break;
		case "Targets":
			InitSceneTargets();
			break;
		case "Npcs":
			InitSceneStaticNPC();
			break;
		}
	}
	
	private void InitSceneCoins(){
		// The array is gathered before spawning, so coins added inside the loop are not themselves
		// given coins.
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(t != transform){
				GameObject coin = NGUITools.AddChild(t.gameObject,Resources.Load<GameObject>("Scene/Items/Coin"));
                // Each coin is lifted 0.75 above its marker and scaled to 0.75.
                coin.transform.localPosition = new Vector3(coin.transform.localPosition.x, coin.transform.localPosition.y + 0.75f, coin.transform.localPosition.z);
				coin.transform.localScale = Vector3.one * 0.75f;
				coinNum ++;		
			}
		}
	}
	
	private void InitSceneSpeedUpZones(){
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(t != transform){
				NGUITools.AddChild(t.gameObject,Resources.Load<GameObject>("Scene/Items/SpeedUpZone"));	
			}
		}
	}
	
	private void InitSceneBarrels(){
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(t != transform){
				NGUITools.AddChild(t.gameObject,Resources.Load<GameObject>("Scene/Items/OilBarrel"));	
			}
		}
	}
	
	private void InitSceneTargets(){
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(t != transform){
				GameObject target = NGUITools.AddChild(t.gameObject,Resources.Load<GameObject>("Scene/Items/Target"));
				target.transform.localScale = Vector3.one * 0.5f;
			}
		}
	}
	
	private void InitSceneStaticNPC(){
		Transform[] ts = GetComponentsInChildren<Transform>();
		foreach(Transform t in ts){
			if(t != transform){
				// Marker names must be integers or int.Parse throws; a marker named 3 loads
				// CarNPC997.
				GameObject npcCar = Tools.LoadDataObject(t.gameObject,DataType.Car,string.Format("CarNPC{0}",int.Parse(t.name) + 994));
				npcCar.name = "CarNPC";
				(npcCar.GetComponent(typeof(CarNPCCtrl)) as CarNPCCtrl).enabled = true;
				(npcCar.GetComponent(typeof(CarNPCCtrl)) as CarNPCCtrl).InitCar(id,null,true);
				npcCar.transform.localScale = Vector3.one * 2f;
			}
		}
	}
}
