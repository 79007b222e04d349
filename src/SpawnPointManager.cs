/*
 * Collects every transform below this object as the spawn point list in Awake, so the list is
 * ready before other scripts' Start; the root itself is left out.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnPointManager : MonoBehaviour {
	public static SpawnPointManager instance;
	public List<Transform> spawnPoints;

	void Awake () {
		instance = this;

		spawnPoints = GetSpawnPoints();
	}
	
	private List<Transform> GetSpawnPoints(){
		Transform[] ts = GetComponentsInChildren<Transform>();
		List<Transform> temps = new List<Transform>();
		for(int i = 0;i < ts.Length;i ++){
			if(ts[i] != transform){
				temps.Add(ts[i]);	
			}
		}
		return temps;
	}
}
