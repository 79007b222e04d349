/*
 * Spawns NPC cars that drive along waypoint paths. Each path is a child group named by its index
 * number, and InitNPCCar loads the prefab "CarNPC{id+994}" under GameManager's car root; id 1, for
 * example, loads "CarNPC995".
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCSpawnManager : GameCtrlBase 
{
    public static NPCSpawnManager instance;

    void Awake()
    {
        instance = this;
    }

    private List<Transform> GetWayPoints(int index)
    {
        Transform[] wayPoints = this[index.ToString()].target.GetComponentsInChildren<Transform>();
        List<Transform> ways = new List<Transform>();
        for(int i = 0; i < wayPoints.Length; i++)
        {
            // GetComponentsInChildren includes the group's own transform, so it is dropped and
            // only the child waypoints remain, in hierarchy order.
            if (wayPoints[i] != this[index.ToString()].target.transform)
            {
                ways.Add(wayPoints[i]);
            }
        }
        return ways;
    }

    public void InitNPCCar(int index, int id)
    {
        GameObject car = Tools.LoadDataObject(GameManager.instance["carroot"].target.gameObject, DataType.Car, string.Format("CarNPC{0}", id + 994));
        car.name = "CarNPC";
        List<Transform> wayPoints = GetWayPoints(index);
        car.GetComponent<CarNPCCtrl>().enabled = true;
        // The car receives its id, the path list and false.
        car.GetComponent<CarNPCCtrl>().InitCar(id, wayPoints, false);
        car.transform.localScale = Vector3.one * 2f;
    }
}
