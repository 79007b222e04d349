/*
 * Creates and moves one minimap marker for a car. OpenTargetIcon instantiates the marker, binds
 * the car and runs Init, which picks the texture, height and size by whether the car is the
 * current one and by the map. Each LateUpdate then copies the car's position and heading onto the
 * marker while the car is alive.
 */
using UnityEngine;

public class TargetIconCtrl : GameCtrlBase
{
    CarBase car;

    public static TargetIconCtrl OpenTargetIcon(GameObject parent, CarBase _car)
    {
        GameObject ui = NGUITools.AddChild(parent, Resources.Load<GameObject>("MiniMap/Target"));
        ui.name = "Target";
        TargetIconCtrl ctrl = ui.GetComponent<TargetIconCtrl>();
        ctrl.car = _car;
        ctrl.Init();
        return ctrl;
    }

    protected override void Init()
    {
        // The current car gets Map_car1 at height 500; other cars get Map_car2 at 450, below it
        // and farther from the overhead minimap camera.
        if (car == GameManager.currentCar)
        {
            this["icon"].target.renderer.material.mainTexture = Resources.Load<Texture>("MiniMap/Map_car1");
            // Map st_id 9 uses smaller icons (30 for the current car, 24 for others) instead of
            // 150.
            if (GameManager.stMapInfo.st_id != 9)
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 500, 0);
                this["icon"].target.transform.localScale = new Vector3(150, 150, 0);
            }
            else
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 500, 0);
                this["icon"].target.transform.localScale = new Vector3(30, 30, 0);
            }
        }
        else
        {
            this["icon"].target.renderer.material.mainTexture = Resources.Load<Texture>("MiniMap/Map_car2");
            if (GameManager.stMapInfo.st_id != 9)
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 450, 0);
                this["icon"].target.transform.localScale = new Vector3(150, 150, 0);
            }
            else
            {
                this["icon"].target.transform.localPosition = new Vector3(0, 450, 0);
                this["icon"].target.transform.localScale = new Vector3(24, 24, 0);
            }
        }

        base.Init();
    }


    void LateUpdate()
    {
        // Only the local position and yaw are copied; once the car is dead, the icon stays where
        // it last was.
        if (!car.isDead)
        {
            this.transform.localPosition = car.transform.localPosition;
            this.transform.localEulerAngles = new Vector3(0, car.transform.localEulerAngles.y, 0);
        }
    }
}
