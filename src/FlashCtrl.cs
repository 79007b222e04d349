/*
 * Spawns a flash effect prefab and sets its tween start, end and scale from the arguments to
 * OpenFlash. Those fields are assigned before Init, which reads them.
 */
using UnityEngine;

public class FlashCtrl : GameCtrlBase
{

    public enum FlashType
    {
        left,
        right,
        center,
    }

    private float distance;
    private float scale;
    private FlashType flashtype;

    public static GameObject OpenFlash(GameObject parent, float _distance, float _scale, FlashType _flashtype)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/Flash"));
        panel.name = "flash";
        FlashCtrl flashCtrl = panel.GetComponent<FlashCtrl>();
        flashCtrl.distance = _distance;
        flashCtrl.scale = _scale;
        flashCtrl.flashtype = _flashtype;
        flashCtrl.Init();
        return panel;
    }

    protected override void Init()
    {
        // Every type starts at x = -distance. Center and left both end at +distance, and right
        // ends at the origin. With distance 200 and left, the tween runs from (-200,0,0) to
        // (200,0,0).
        this["from"].Set(new Vector3(-distance, 0, 0));

        if (flashtype == FlashType.center)
        {
            this["to"].Set(new Vector3(distance, 0, 0));
        }
        else if (flashtype == FlashType.left)
        {
            this["to"].Set(new Vector3(distance, 0, 0));
        }
        else if (flashtype == FlashType.right)
        {
            this["to"].Set(new Vector3(0, 0, 0));
        }
        
        // Uniform scale: 1.5 becomes (1.5, 1.5, 1.5).
        this["scale"].Set(Vector3.one * scale);
        base.Init();
    }


}
