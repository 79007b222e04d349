/*
 * Controls the 3D main-menu panel that shows the selected car and its camera. The static opener
 * adds the panel to UIManager.panels, and the car coroutine swaps the displayed model for
 * MainMenuUICtrl.instance.carId and points the orbit camera at it. Camera position, rotation and
 * field of view are restored from lastPos, lastRot and lastFOV on MainMenuUICtrl. Closing resets
 * the camera to a fixed pose.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

public class MainMenu3DUICtrl : GameCtrlBase
{
    public static MainMenu3DUICtrl instance;
    private GameObject newCar;

    void Awake()
    {
        // Set in Awake, so other scripts can reach the panel through instance as soon as the
        // prefab is instantiated.
        instance = this;
    }

    public static GameObject OpenMainMenu3DUICtrl(GameObject parent)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MainMenu3DUIPanel"));
        panel.name = "MainMenu3DUIPanel";
        MainMenu3DUICtrl mainPanel = panel.GetComponent<MainMenu3DUICtrl>();
        UIManager.panels.Add(panel);
        mainPanel.Init();
        return panel;
    }

    protected override void Init()
    {
        base.Init();
    }

    public IEnumerator OpenMainMenu3DCarCtrl()
    {
        // Only the first child is destroyed, and Destroy completes at the end of the frame, so the
        // old model still exists while the new one is added.
        if (this["carList"].target.transform.childCount > 0)
        {
            Destroy(this["carList"].target.transform.GetChild(0).gameObject);
        }
        newCar = NGUITools.AddChild(this["carList"].target.gameObject,
            Resources.Load<GameObject>(string.Format("Car/CarModel{0}", MainMenuUICtrl.instance.carId)));
        // The model first appears far from view with its Rigidbody removed, so physics does not
        // drive it. Its color is applied after one fixed update, and only then is it moved to the
        // origin.
        newCar.transform.localPosition = new Vector3(1000, 1000, 1000);
        Destroy(newCar.GetComponent<Rigidbody>());
        newCar.name = MainMenuUICtrl.instance.carId.ToString();
        this["Camera3D"].target.GetComponent<MouseOrbit>().target = newCar.transform;
        yield return new WaitForFixedUpdate();
        MainMenuUICtrl.instance.UpdateCarColor(newCar, LocalDataService.GetDyCarInfoByStId(MainMenuUICtrl.instance.carId));
        newCar.transform.localPosition = Vector3.zero;
    }

    public void OpenMainMenu3DUICtrl()
    {
        gameObject.SetActive(true);
        // Shows the panel, moves the camera with UIManager.PanelTweenPosition between a fixed
        // point and lastPos, and sets rotation and field of view at once.
        UIManager.PanelTweenPosition(this["Camera3D"].target.gameObject, 0.2f, new Vector3(-6.3f, 0.6f, -2.6f), MainMenuUICtrl.instance.lastPos);
        this["Camera3D"].target.transform.localEulerAngles = MainMenuUICtrl.instance.lastRot;
        this["Camera3D"].target.GetComponent<Camera>().fieldOfView = MainMenuUICtrl.instance.lastFOV;
    }

    public void CloseMainMenu3DUICtrl()
    {
        // A pending menu-to-role transition is consumed here and keeps the panel active; otherwise
        // the panel hides. The camera returns to the same fixed pose in both cases.
        if (MainMenuUICtrl.isMenuToRole)
        {
            MainMenuUICtrl.isMenuToRole = false;
        }
        else
        {
            gameObject.SetActive(false);    
        }
        
        this["Camera3D"].target.transform.localPosition = new Vector3(-5.54f, 1.09f, 3.2f);
        this["Camera3D"].target.transform.localEulerAngles = new Vector3(-0.60009f, -88.9199f, -5.37106f);
    }

    public void OpenCamera3DCtrl()
    {
        MainMenuUICtrl.instance["3dback"].Set(false);
        // Hides the 3D back control and plays the camera's CAM1 animation.
        this["Camera3D"].target.GetComponent<Animation>().Play("CAM1");
    }

    public void CloseCamera3DCtrl()
    {
        // Stops the camera's rotation before restoring the saved pose, so the rotation does not
        // keep moving it.
        this["Camera3D"].target.GetComponent<RotateTarget>().enabled = false;
        this["Camera3D"].target.transform.localPosition = MainMenuUICtrl.instance.lastPos;
        this["Camera3D"].target.transform.localEulerAngles = MainMenuUICtrl.instance.lastRot;
        this["Camera3D"].target.GetComponent<Camera>().fieldOfView = MainMenuUICtrl.instance.lastFOV;
        MainMenuUICtrl.instance["3dback"].Set(false);
    }
}
