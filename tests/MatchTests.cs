using System.IO;
using UnityEngine;
using Xunit;

public class MatchTests
{
    static readonly string[] ToLevel2 = { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName",
        "SelectRoleUIPanel ConfirmRoleMan", "wait 3", "MainMenuUIPanel StartGame", "map02 SelectLevel", "MainMapUIPanel OpenMainConfigureUI",
        "MainConfigureUIpanel StartGame", "wait 2" };

    // The art the match rests on and the test brings (placeholders hold none of it): the level's
    // track in its Play prefab (six spawn points, the player's at playerZ and the rivals' behind
    // the start; waypoints 1..10 every 20 along z from 0; the finish line's two trigger volumes and
    // the first tutorial volume), the car's collision part, and the HUD's eight power-point slots
    // and four cooldown masks.
    static void Art(int mapId, float playerZ)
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
        foreach (string volume in new[] { "TerminalStart", "TerminalEnd", "TutorialTrigger0" })
        {
            Part(play, volume).gameObject.AddComponent<SceneTriggerManager>().type =
                volume.StartsWith("Terminal") ? SceneTriggerManager.SceneTriggerType.Terminal : SceneTriggerManager.SceneTriggerType.Tutorial;
        }
        Resources.Load<GameObject>("Car/Car1").transform.Find("root/body/pengzhuang").gameObject.tag = "Collider";
        Transform hud = Resources.Load<GameObject>("MainGameUI/MainGameUIPanel").transform;
        for (int i = 0; i < 8; i++)
        {
            Transform slot = hud.Find("energy/point" + i);
            slot.gameObject.AddComponent<GameCtrlBase>();
            slot.gameObject.AddComponent<UISprite>();
            slot.Find("flash").gameObject.AddComponent<UISprite>();
        }
        for (int i = 0; i < 4; i++)
        {
            hud.Find("cds/cd" + i).gameObject.AddComponent<UISprite>();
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
        Art(mapId, playerZ);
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

    static string[] Repeat(int n, string[] lines)
    {
        var list = new System.Collections.Generic.List<string>();
        for (int i = 0; i < n; i++) list.AddRange(lines);
        return list.ToArray();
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
        Save("e2win", Match(2, 55f, Join("wait 4", "trigger TutorialTrigger0 pengzhuang", "GameTutorial Close", "skill OnClick", "wait 2", "trigger CarAI Car",
            Repeat(3, new[] { "trigger TerminalStart pengzhuang", "trigger TerminalEnd pengzhuang", "untrigger TerminalEnd pengzhuang" }), "wait 8", "mark", "MainGameResultUIPanel BackToMenu", "wait 4")));
        Save("e2hp", Match(2, 55f, Join("wait 4", Repeat(60, "trigger CarAI Car"), "wait 3", "mark", "PurchaseBox Buy", "wait 8", "MainGameResultUIPanel BackToMenu", "wait 4")));
    }
}
