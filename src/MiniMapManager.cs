/*
 * Builds the minimap: OpenMiniMap instantiates the prefab under a given parent, records that
 * parent and the level id, then runs Init. Init places the map plane from the level's stored
 * settings and texture, and attaches the minimap camera to the parent, looking straight down.
 * After that, Update keeps the camera over the current car every frame and turns it with the car's
 * heading.
 */
using UnityEngine;

//小地图控制器
public class MiniMapManager : GameCtrlBase
{
    //小地图相机
    public static Camera minimapCamera;
    //参考物体
    GameObject parent;
    //场景id
    int levelId;

    //打开小地图
    public static GameObject OpenMiniMap(GameObject _parent, int _levelId)
    {
        GameObject ui = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MiniMap/MiniMap"));
        ui.name = "MiniMap";
        MiniMapManager ctrl = ui.GetComponent<MiniMapManager>();
        // Both fields must be set before Init, which reads them.
        ctrl.parent = _parent;
        ctrl.levelId = _levelId;
        ctrl.Init();
        return ui;
    }

    protected override void Init()
    {
        // The field is static, so the camera of the most recently opened minimap replaces any
        // earlier one.
        minimapCamera = GetComponentInChildren<Camera>();
        InitMiniMapSetting();
        this["minimapcamera"].target.transform.parent = parent.transform;
        this["minimapcamera"].target.transform.localPosition = new Vector3(0, 30, 0);
        this["minimapcamera"].target.transform.localEulerAngles = new Vector3(90, 0, 0);
        if (levelId == 9)
        {
            // Level 9 gets a larger orthographic size, so the camera covers a wider area.
            this["minimapcamera"].target.camera.orthographicSize = 90;
        }
    }


    void InitMiniMapSetting()
    {
        SysMiniMapSettings settings = LocalDataService.GetSysMiniMapSettingsById(levelId);
        float[] position = Tools.ParseStringToVector3(settings.position);
        float[] rotation = Tools.ParseStringToVector3(settings.rotation);
        float[] scale = Tools.ParseStringToVector3(settings.scale);
        // Single-digit ids are padded to two digits: level 5 loads MiniMap/Map_map05, level 12
        // loads MiniMap/Map_map12.
        this.renderer.material.mainTexture = Resources.Load<Texture>("MiniMap/Map_map" + (levelId < 10 ? "0" + levelId : levelId.ToString()));
        this.transform.localPosition = new Vector3(position[0], position[1], position[2]);
        this.transform.localEulerAngles = new Vector3(rotation[0], rotation[1], rotation[2]);
        this.transform.localScale = new Vector3(scale[0], scale[1], scale[2]);
    }
    Vector3 tempPos;
    Vector3 tempRot;
    void Update()
    {
        tempPos = GameManager.currentCar.transform.position;
        tempRot = GameManager.currentCar.transform.eulerAngles;
        // Every frame the camera is placed 1000 units above the car's x and z and turned to its
        // yaw, overriding the local offset set in Init.
        this["minimapcamera"].target.transform.position = new Vector3(tempPos.x, 1000, tempPos.z);
        this["minimapcamera"].target.transform.eulerAngles = new Vector3(90, tempRot.y, 0);
    }
}
