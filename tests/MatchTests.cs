using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The match (scene 4), reached from the start as a player does: role, main menu, map, level,
// level setup, start.
public class MatchTests
{
    static int level;

    // A fresh first game with the level opened and the art the match needs (see Art).
    static void Start(int mapId, float playerZ)
    {
        TestGame.Start();
        level = mapId;
        // A match left running by the last test would still count as running.
        GameManager.isGaming = false;
        DyMapInfo map = LocalDataService.GetDyMapInfoById(mapId);
        map.state = 1;
        LocalDataService.UpdateDyMap(map);
        Art(mapId, playerZ);
    }

    // The art the match rests on, which the placeholders do not hold, so the test brings it: the
    // level's track in its Play prefab (six spawn points, the player's at playerZ and the rivals'
    // behind the start line; waypoints 1..10 every 20 along z from 0; the finish line's two trigger
    // volumes and the first tutorial volume), the player's car's collision part, and the HUD's eight
    // power-point slots and four cooldown masks.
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
        Transform part = Resources.Load<GameObject>("Art/" + parent.name + "/" + name).transform;
        part.parent = parent;
        return part;
    }

    // Plays from the start into the level set up by Start (the match begins about 0.2 s after the
    // last of these lines), then the steps: typed lines, and checks (Action) run between them.
    // Returns the screen.
    static string Play(params object[] steps)
    {
        var queue = new Queue<object>(new object[] { "Openning EnterScene", "SelectRoleUIPanel SelectRoleMan 2", "SelectRoleUIPanel RandomTeamName",
            "SelectRoleUIPanel ConfirmRoleMan", "wait 3", "MainMenuUIPanel StartGame", "map" + level.ToString("00") + " SelectLevel",
            "MainMapUIPanel OpenMainConfigureUI", "MainConfigureUIpanel StartGame" });
        foreach (object step in steps)
        {
            foreach (object s in step as string[] ?? new[] { step }) queue.Enqueue(s);
        }
        StringWriter output = new StringWriter();
        Player.Out = output;
        try
        {
            Program.Play(new Steps(queue));
        }
        finally
        {
            Player.Out = Console.Out;
        }
        return output.ToString();
    }

    sealed class Steps : TextReader
    {
        readonly Queue<object> queue;

        public Steps(Queue<object> queue) { this.queue = queue; }

        public override string ReadLine()
        {
            while (queue.Count > 0 && queue.Peek() is Action check) ((Action)queue.Dequeue())();
            return queue.Count > 0 ? (string)queue.Dequeue() : null;
        }
    }

    static string[] Repeat(int n, params string[] lines)
    {
        var list = new List<string>();
        for (int i = 0; i < n; i++) list.AddRange(lines);
        return list.ToArray();
    }

    static readonly string[] Finish = { "trigger TerminalStart pengzhuang", "trigger TerminalEnd pengzhuang", "untrigger TerminalEnd pengzhuang" };
}
