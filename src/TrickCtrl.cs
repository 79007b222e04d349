/*
 * Shows a name and a count in a Trick prefab instance: the factory sets both fields and then calls
 * Init, which writes them to the two labels.
 */
using UnityEngine;


public class TrickCtrl : GameCtrlBase
{
    int nums;
    string names = string.Empty;
    public static UnityEngine.GameObject OpenTrickChildCtrl(GameObject parent, string name, int num)
    {
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/Trick"));
        TrickCtrl ctrl = obj.GetComponent<TrickCtrl>();
        ctrl.names = name;
        ctrl.nums = num;
        ctrl.Init();

        return obj;
    }
    protected override void Init()
    {
        this["name"].Set(names.ToString());
        this["num"].Set(nums.ToString());
    }

}
