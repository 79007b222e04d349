using System;
using UnityEngine;

/// <summary>
/// The message popup: a text with an OK button, and a cancel button only when a cancel callback
/// is given. The buttons call OnOk and OnCancel, which close the box and then run the callback.
/// </summary>
public class MessageBoxCtrl : GameCtrlBase
{
    /// <summary>
    /// The boxes open under this; each scene's UI root sets it.
    /// </summary>
    public static GameObject parent;

    private string text;
    private Action onOk;
    private Action onCancel;

    public static GameObject ShowUp(string _text, Action _onOk = null, Action _onCancel = null)
    {
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMenuUI/MessageBox"));
        obj.name = "MessageBox";
        MessageBoxCtrl ctrl = obj.GetComponent<MessageBoxCtrl>();
        ctrl.text = _text;
        ctrl.onOk = _onOk;
        ctrl.onCancel = _onCancel;
        ctrl.Init();
        return obj;
    }

    protected override void Init()
    {
        GameAudioManager.PlayAudio("ui_window");
        this["content"].Set(text);
        this["cancel"].Set(onCancel != null);
        base.Init();
    }

    public void OnOk()
    {
        GameAudioManager.PlayAudio("ui_confirm");
        onClose = onOk;
        Close();
    }

    public void OnCancel()
    {
        GameAudioManager.PlayAudio("ui_back");
        onClose = onCancel;
        Close();
    }
}
