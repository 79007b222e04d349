using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests
{
    static readonly string[] ToLevel2 = { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName",
        "SelectRoleUIPanel ConfirmRoleMan", "wait 3", "MainMenuUIPanel StartGame", "map02 SelectLevel", "MainMapUIPanel OpenMainConfigureUI",
        "MainConfigureUIpanel StartGame", "wait 2" };

    // The level's track as its Play prefab would hold it (missing art, so the test brings it):
    // six spawn points, the player's ahead, and ten waypoints named 1..10 along z.
    static void Track(int mapId)
    {
        Transform play = Resources.Load<GameObject>("Scene/Play/Play" + mapId).transform;
        Transform spawns = Part(play, "SpawnPoints");
        spawns.gameObject.AddComponent<SpawnPointManager>();
        for (int i = 0; i < 6; i++)
        {
            Part(spawns, "spawn" + i).localPosition = new Vector3(i % 2 * 3f, 0f, 10f - 2f * i);
        }
        Transform ways = Part(play, "WayPoints");
        ways.gameObject.AddComponent<WayPointManager>();
        for (int i = 1; i <= 10; i++)
        {
            Part(ways, i.ToString()).localPosition = new Vector3(0f, 0f, 20f * i);
        }
    }

    static Transform Part(Transform parent, string name)
    {
        Transform part = Resources.Load<GameObject>("Track/" + parent.name + "/" + name).transform;
        part.parent = parent;
        return part;
    }

    static string Match(int mapId, params string[] lines)
    {
        TestGame.Start();
        // A match left running by the last test would still count as running.
        GameManager.isGaming = false;
        DyMapInfo map = LocalDataService.GetDyMapInfoById(mapId);
        map.state = 1;
        LocalDataService.UpdateDyMap(map);
        Track(mapId);
        string id = mapId.ToString("00");
        string[] start = { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName",
            "SelectRoleUIPanel ConfirmRoleMan", "wait 3", "MainMenuUIPanel StartGame", "map" + id + " SelectLevel", "MainMapUIPanel OpenMainConfigureUI",
            "MainConfigureUIpanel StartGame", "wait 2" };
        return TestGame.Run(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(start, lines)));
    }

    static void Save(string name, string output)
    {
        File.WriteAllLines("/tmp/mrun/" + name + ".txt", System.Linq.Enumerable.Where(output.Split('\n'), l => !l.Contains("/millisecond:") && !l.Contains("/second:")));
    }

    [Fact]
    public void Explore()
    {
        Save("e2", Match(2, "mark0", "wait 4", "mark4", "MainGameUIPanel NOS", "MainGameUIPanel Magnet", "MainGameUIPanel Fix", "MainGameUIPanel TurnLeft", "wait 2", "MainGameUIPanel StopTurnLeft",
            "MainGameUIPanel Pause", "PauseUICtrl HidePauseUICtrl", "trigger CarAI Car", "trigger CarAI Car", "trigger CarAI Car", "wait 3", "mark"));
        Save("e5", Match(5, "wait 70"));
    }
}
