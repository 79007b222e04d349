/*
 * Turns trigger volumes along the track into car state changes. Only colliders tagged Collider
 * count, and only while the main game UI exists; the owning CarBase is found up the hierarchy, and
 * the player and AI are told apart by the names Car and CarAI. Entry sets flags, physics or race
 * events by trigger type, and exit undoes the curve, slope, terminal, freeze and hole effects.
 */
using UnityEngine;

public class SceneTriggerManager : MonoBehaviour {
	public enum SceneTriggerType{
		Curve,
		SlopeUp,
		SlopeDown,
		Terminal,
		CheckPoint,
		Freeze,
		SpeedUp,
		NPCSpawn,
		Hole,
		Tutorial
	}
	
	public SceneTriggerType type;
	/// <summary>
	/// carBase, car, carAI and index are overwritten on every contact and hold only the latest car.
	/// </summary>
	private CarBase carBase;
	private CarCtrl car;
	private CarAICtrl carAI;
	private int index;
	
	private bool isSpawnNPC;
	
	void OnTriggerEnter(Collider other){
		if(other.tag.Equals("Collider") && MainGameUICtrl.instance != null){			
			if(other.name.Equals("CarNPC")){
				return;	
			}
			
			carBase = other.GetComponentInParent<CarBase>();
			switch(type){
				case SceneTriggerType.Curve:
					carBase.isCurveRoad = true;
					break;
				case SceneTriggerType.SlopeUp:
					if(carBase.name.Equals("Car")){
						carBase.isUpSlope = true;
					}
					break;
				case SceneTriggerType.SlopeDown:
					if(carBase.name.Equals("Car")){
						carBase.isDownSlope = true;
					}
					break;
				case SceneTriggerType.Terminal:				
					if(carBase.name.Equals("Car")){
						car = carBase.GetComponent<CarCtrl>();
						// Timing needs two triggers, one named with Start and one with End; End
						// finishes the race only for a car that already passed Start.
						if(name.Contains("Start")){
							//开始计时
                            car.terminalStart = true;
						}
						if(name.Contains("End") && car.terminalStart){
							//结束计时
							car.terminalEnd = true;
							RaceManager.instance.RaceFinished(car);
						}
					}else if(carBase.name.Equals("CarAI")){
						carAI = carBase.GetComponent<CarAICtrl>();
						if(name.Contains("Start")){
							//开始计时
							carAI.terminalStart = true;
						}
						if(name.Contains("End") && carAI.terminalStart){
							//结束计时
							carAI.terminalEnd = true;
							RaceManager.instance.RaceFinished(carAI);
						}	
					}
					break;
				case SceneTriggerType.Freeze:
					// Locks pitch and roll while inside; on maps 4 and 7 gravity is raised to -25,
					// and exit restores -9.8 and clears all constraints.
					carBase.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
					carBase.isFreeze = true;
					if(GameManager.stMapInfo.st_id == 7 || GameManager.stMapInfo.st_id == 4)
					{
						Physics.gravity = new Vector3(0, -25, 0);
					}
					break;
				case SceneTriggerType.SpeedUp:
					// No exit case resets speedCorrected, so it stays at 2 after leaving.
					carBase.speedCorrected = 2;
					break;
				case SceneTriggerType.NPCSpawn:
					if(carBase.name.Equals("Car") && !isSpawnNPC){		
						isSpawnNPC = true;
						// The name holds two dash-separated integers, so a trigger named 2-5 calls
						// InitNPCCar(2, 5); isSpawnNPC limits this to the player's first pass.
						string[] datas = name.Split(new char[]{'-'});
						NPCSpawnManager.instance.InitNPCCar(int.Parse(datas[0]),int.Parse(datas[1]));
					}
					break;
				case SceneTriggerType.Hole:
					if(carBase.name.Equals("Car"))
					{
						NGUITools.SetActive(GameManager.snow,false);
					}
					break;
				case SceneTriggerType.Tutorial:
					// Characters from index 15 on are parsed as the tutorial step; it opens only
					// when that step equals the player's gameguide and gameguide is below 15.
					index = int.Parse(name.Substring(15,name.Length - 15));
					if(carBase.name.Equals("Car") && GameManager.playerInfo.gameguide < 15 && GameManager.playerInfo.gameguide == index){
						GameTutorialManager.OpenGameTutorial(GameManager.instance["uiroot"].target.gameObject);	
					}
					break;
			}
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.tag.Equals("Collider") && MainGameUICtrl.instance != null){
			carBase = other.GetComponentInParent<CarBase>();
			switch(type){
			case SceneTriggerType.Curve:
				carBase.isCurveRoad = false;
				break;
			case SceneTriggerType.SlopeUp:
				if(carBase.name.Equals("Car")){
					carBase.isUpSlope = false;
				}
				break;
			case SceneTriggerType.SlopeDown:
				if(carBase.name.Equals("Car")){
					carBase.isDownSlope = false;
				}
				break;
			case SceneTriggerType.Terminal:
				// Leaving an End trigger clears both flags, so the next lap must pass Start again.
				if(name.Contains("End")){				
					if(carBase.name.Equals("Car")){					
						car = carBase.GetComponent<CarCtrl>();					
						car.terminalStart = false;
						car.terminalEnd = false;
					}else if(carBase.name.Equals("CarAI")){					
						carAI = carBase.GetComponent<CarAICtrl>();					
						carAI.terminalStart = false;
						carAI.terminalEnd = false;
					}
				}
				break;
			case SceneTriggerType.Freeze:
				carBase.rigidbody.constraints = RigidbodyConstraints.None;
				carBase.isFreeze = false;
				Physics.gravity = new Vector3(0,-9.8f,0);
				break;
			case SceneTriggerType.Hole:
				if(carBase.name.Equals("Car"))
				{
					NGUITools.SetActive(GameManager.snow,true);
				}
				break;
			}
		}
	}
}
