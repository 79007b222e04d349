/*
 * Creates one glass overlay from the "MainGameUI/Glass" prefab under the given parent and
 * registers it in MainGameUICtrl.glasses. It then places the overlay at random in a band near the
 * left or right screen edge, with a random rotation and scale.
 */
using UnityEngine;
using System;

public class GlassCtrl : GameCtrlBase
{
    public static GameObject OpenGlassCtrl(GameObject _parent)
    {
        GameObject ui = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MainGameUI/Glass"));
        ui.name = "GlassCtrl";
        GlassCtrl uiCtrl = ui.GetComponent<GlassCtrl>();
        MainGameUICtrl.glasses.Add(uiCtrl);

        uiCtrl.Init();

        return ui;
    }

    protected override void Init()
    {
        // Range with int bounds excludes the upper bound, so side is 0 or 1.
        int side = UnityEngine.Random.Range(0, 2);
        if (side == 0)
        {
            // Left band: x from -640 to -450, y anywhere from -320 to 320.
            transform.localPosition = new Vector3(UnityEngine.Random.Range(-640f, -450f), UnityEngine.Random.Range(-320f, 320f), 0);
        }
        else
        {
            transform.localPosition = new Vector3(UnityEngine.Random.Range(450f, 640f), UnityEngine.Random.Range(-320f, 320f), 0);
        }
        transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
        // Scale ranges from 1 to 1.5 times normal size.
        transform.localScale = Vector3.one * UnityEngine.Random.Range(1f, 1.5f);
        base.Init();
    }

    public void OnClose()
    {
        // Turns on the "bg" element.
        this["bg"].Set(true);
    }
}
