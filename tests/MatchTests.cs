using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests
{
    static readonly string[] ToLevel2 = { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName",
        "SelectRoleUIPanel ConfirmRoleMan", "wait 3", "MainMenuUIPanel StartGame", "map02 SelectLevel", "MainMapUIPanel OpenMainConfigureUI",
        "MainConfigureUIpanel StartGame", "wait 2" };

    // The level's track as its Play prefab would hold it (missing art, so the test brings it):
    // six spawn points, the player's at playerZ and the rivals' behind the start, and ten
    // waypoints named 1..10 every 20 along z from 0.
    static void Track(int mapId, float playerZ)
    {
        Transform play = Resources.Load<GameObject>("Scene/Play/Play" + mapId).transform;
        Transform spawns = Part(play, "SpawnPoints");
        spawns.gameObject.AddComponent<SpawnPointManager>();
        for (int i = 0; i < 6; i++)
        {
            Part(spawns, "spawn" + i).localPosition = new Vector3(i % 2 * 3f, 0f, i == 0 ? playerZ : -2f * i);
        }
        Transform ways = Part(play, "WayPoints");
        ways.gameObject.AddComponent<WayPointManager>();
        for (int i = 1; i <= 10; i++)
        {
            Part(ways, i.ToString()).localPosition = new Vector3(0f, 0f, 20f * (i - 1));
        }
    }

    static Transform Part(Transform parent, string name)
    {
        Transform part = Resources.Load<GameObject>("Track/" + parent.name + "/" + name).transform;
        part.parent = parent;
        return part;
    }

    static string Match(int mapId, float playerZ, params string[] lines)
    {
        TestGame.Start();
        // A match left running by the last test would still count as running.
        GameManager.isGaming = false;
        DyMapInfo map = LocalDataService.GetDyMapInfoById(mapId);
        map.state = 1;
        LocalDataService.UpdateDyMap(map);
        Track(mapId, playerZ);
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

    static string[] Repeat(int n, string line)
    {
        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(line, n));
    }

    static string[] Join(params object[] parts)
    {
        var list = new System.Collections.Generic.List<string>();
        foreach (object p in parts) if (p is string s) list.Add(s); else list.AddRange((string[])p);
        return list.ToArray();
    }

    [Fact]
    public void Explore()
    {
        Save("e5win", Match(5, 55f, "wait 85"));
        Save("e2hp", Match(2, 55f, Join("wait 4", Repeat(36, "trigger CarAI Car"), "wait 3", "mark", "PurchaseBox Buy", "wait 8", "MainGameResultUIPanel BackToMenu", "wait 4")));
        Save("e2pause", Match(2, 55f, "wait 5", "MainGameUIPanel Pause", "PauseUICtrl BackToMenu", "wait 4"));
        Save("e2reload", Match(2, 55f, "wait 5", "MainGameUIPanel Pause", "PauseUICtrl ReloadLevel", "wait 6"));
    }
}
