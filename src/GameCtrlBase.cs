using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the game's controllers. this["key"] gives the binding of a named part: the entry of
/// onSceneItems with that key, else the nearest part of that name under the controller (inactive
/// ones too; a part under another controller belongs to that one), which is then added to
/// onSceneItems. A key that names no part gives a binding with no target, whose Set does nothing.
/// </summary>
public class GameCtrlBase : MonoBehaviour
{
    [Serializable]
    public class Binding
    {
        public string key;
        public Component target;

        /// <summary>
        /// bool shows or hides the part. A string or an int is label text, but on a sprite without
        /// a label a string is the sprite name and an int the depth. Color tints the widget, or
        /// is the background of a camera. float is a sprite's fill, Vector3 the local position
        /// (on a bound tween: its start under the key "from", else its end), Vector2 a panel's clip
        /// offset, a UIScrollView the one the part drags, and a list of delegates (or null, none)
        /// a button's onClick.
        /// </summary>
        public void Set(object value)
        {
            if (target == null)
            {
                return;
            }
            if (value is bool)
            {
                target.gameObject.SetActive((bool)value);
            }
            else if (value is string || value is int)
            {
                UISprite sprite = Existing<UISprite>();
                if (sprite != null && Existing<UILabel>() == null)
                {
                    if (value is int)
                        sprite.depth = (int)value;
                    else
                        sprite.spriteName = (string)value;
                }
                else
                {
                    target.GetComponent<UILabel>().text = value.ToString();
                }
            }
            else if (value is Color)
            {
                Camera camera = Existing<Camera>();
                if (camera != null && Existing<UIWidget>() == null)
                    camera.backgroundColor = (Color)value;
                else
                    target.GetComponent<UIWidget>().color = (Color)value;
            }
            else if (value is float)
            {
                target.GetComponent<UISprite>().fillAmount = (float)value;
            }
            else if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                TweenPosition tp = target as TweenPosition;
                TweenScale ts = target as TweenScale;
                if (tp != null)
                {
                    if (key == "from") tp.from = v; else tp.to = v;
                }
                else if (ts != null)
                {
                    if (key == "from") ts.from = v; else ts.to = v;
                }
                else
                {
                    target.transform.localPosition = v;
                }
            }
            else if (value is Vector2)
            {
                target.GetComponent<UIPanel>().clipOffset = (Vector2)value;
            }
            else if (value is UIScrollView)
            {
                target.GetComponent<UIDragScrollView>().scrollView = (UIScrollView)value;
            }
            else if (value == null || value is List<EventDelegate>)
            {
                target.GetComponent<UIButton>().onClick = (List<EventDelegate>)value ?? new List<EventDelegate>();
            }
        }

        // Only what the part holds already (GetComponent would add one to a placeholder).
        private T Existing<T>() where T : Component
        {
            T[] found = target.GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }

    public List<KeyValuePair<string, Binding>> onSceneItems = new List<KeyValuePair<string, Binding>>();

    /// <summary>
    /// Close runs it, then removes the panel.
    /// </summary>
    public Action onClose;

    /// <summary>
    /// Dismiss runs it instead of Close when it is set.
    /// </summary>
    public Action onDismiss;

    public Binding this[string key]
    {
        get
        {
            foreach (KeyValuePair<string, Binding> item in onSceneItems)
            {
                if (item.Key == key)
                    return item.Value;
            }
            Transform part = Parts().Find(t => t.name == key);
            if (part == null)
            {
                // On a placeholder this makes the part.
                part = transform.Find(key);
            }
            if (part == null)
                return new Binding { key = key };
            return Bind(key, part);
        }
    }

    /// <summary>
    /// The factories call Init once the fields are set, and the overrides call it last. It binds
    /// every part the controller holds by then, as a built panel's list would hold them.
    /// </summary>
    protected virtual void Init()
    {
        foreach (Transform part in Parts())
        {
            if (!onSceneItems.Exists(item => item.Key == part.name))
                Bind(part.name, part);
        }
    }

    public virtual void Close()
    {
        // Taken off first: a callback that closes this panel again (pack 6's) runs once.
        Action close = onClose;
        onClose = null;
        if (close != null)
            close();
        Destroy(gameObject);
    }

    public void Dismiss()
    {
        if (onDismiss != null)
            onDismiss();
        else
            Close();
    }

    private Binding Bind(string key, Component target)
    {
        Binding binding = new Binding { key = key, target = target };
        onSceneItems.Add(new KeyValuePair<string, Binding>(key, binding));
        return binding;
    }

    /// <summary>
    /// The controller's parts, nearest first. The parts of a child holding its own controller
    /// are that controller's.
    /// </summary>
    private List<Transform> Parts()
    {
        List<Transform> parts = new List<Transform>();
        Queue<Transform> open = new Queue<Transform>();
        open.Enqueue(transform);
        while (open.Count > 0)
        {
            Transform t = open.Dequeue();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                parts.Add(child);
                if (child.GetComponents<GameCtrlBase>().Length == 0)
                    open.Enqueue(child);
            }
        }
        return parts;
    }
}
