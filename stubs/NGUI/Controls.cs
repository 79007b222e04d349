// Stand-in for NGUI 3: UIButton, UIGrid, UIScrollView, UIDragScrollView, UIPanel, UIInput, UICamera and NGUITools.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    // NGUI sends OnClick to the tapped object.
    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public bool repositionNow
    {
        set { if (value) enabled = true; }
    }

    void Update()
    {
        Reposition();
        enabled = false;
    }

    // Lays the active children out in a row, in hierarchy order.
    public void Reposition()
    {
        int n = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * n++, 0f, t.localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
}

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;
    public static GameObject selectedObject;

    // The start's touch on obj: a touch that begins there selects it; its collider is the hit under the finger.
    public static void Touch(TouchPhase phase, GameObject obj)
    {
        if (phase == TouchPhase.Began) selectedObject = obj;
        lastHit.collider = (Collider)obj.Own(typeof(Collider)) ?? obj.AddComponent<BoxCollider>();
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}
