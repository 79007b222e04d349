/*
 * Builds one stage row on the map. The factory instantiates the prefab at 1.1 scale, stores the
 * stage data and the selection callback, runs Init and appends the row to MainMapUICtrl.mapnames.
 * Init reads the stage's saved state to choose the background, frame and lock, and adds one star
 * per earned star. It also renames the object "mapNN", which SelectLevel passes to the callback
 * for parsing.
 */
using System;
using UnityEngine;

public class MapChildLevel : GameCtrlBase
{
    private StMapInfo mapInfo;
    private Action<string> selectLevel;
    public static GameObject OpenMapChildCtrl(GameObject parent, StMapInfo _mapInfo, Action<string> _selectLevel)
    {
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/MapChild"));
        MapChildLevel ctrl = obj.GetComponent<MapChildLevel>();
        ctrl.transform.localScale = Vector3.one * 1.1f;
        ctrl.mapInfo = _mapInfo;
        ctrl.selectLevel = _selectLevel;
        ctrl.Init();        
        // Appended after Init, so mapnames follows call order, which InitMapLevel keeps in id
        // order.
        MainMapUICtrl.mapnames.Add(obj);

        return obj;
    }
    protected override void Init()
    {
        // The shown number is id - 1 to match the skipped first entry, so id 2 shows "1.".
        this["titlelb"].Set(string.Format("{0}.{1}", mapInfo.id - 1, mapInfo.title));
        DyMapInfo dymapInfo = LocalDataService.GetDyMapInfoById(mapInfo.id);
        this["citybg"].Set(string.Format("smap{0}", mapInfo.st_id));
        this["citytype"].Set(mapInfo.type);
        // State 2 is locked. State 1 is the current stage, which also becomes MainMapUICtrl's
        // selected id, so its instance must already be set.
        if (dymapInfo.state != 2)
        {
            this["mapbg"].Set("mapbg0");
            if (dymapInfo.state == 1)
            {
                this["cframe"].Set(true);
                MainMapUICtrl.instance.selectmapId = dymapInfo.id;
                MainMapUICtrl.rankSmallMap = dymapInfo.id;
            }
            else
            {
                this["cframe"].Set(false);
            }
            this["lock"].Set(false);
        }
        else
        {
            this["mapbg"].Set("mapbg1");
            this["cframe"].Set(false);
            this["mapbg"].target.gameObject.GetComponent<UISprite>().depth = 10;
            this["lock"].Set(true);
        }
        // Zero padding gives names like map07 or map12, whose characters 3 and 4
        // MainMapUICtrl.SelectLevel parses as the id.
        name = mapInfo.id < 10 ? string.Format("map0{0}", mapInfo.id) : string.Format("map{0}", mapInfo.id);
        if (dymapInfo.star > 0)
        {
            for (int i = 0; i < dymapInfo.star; i++)
            {
                NGUITools.AddChild(this["mapstargrid"].target.gameObject, Resources.Load<GameObject>("MainMapUI/Star"));
            }
        }
        this["mapstargrid"].target.GetComponent<UIGrid>().repositionNow = true;
        base.Init();
    }

    public void SelectLevel()
    {
        selectLevel(name);
    }
}
