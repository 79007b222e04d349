// Stand-in for NGUI 3: the widgets (UIWidget, UILabel, UISprite); the screen is the lines they print when what they show changes.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }

    // One screen line, "<path from the root>: <shown>", for an active widget in the scene.
    protected void Show(string shown)
    {
        if (!gameObject.activeInHierarchy || gameObject.asset) return;
        string path = name;
        for (Transform t = transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        Player.Out.WriteLine(path + ": " + shown);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            value = value ?? "";
            if (value == mText) return;
            mText = value;
            Show(value);
        }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            value = value ?? "";
            if (value == mSpriteName) return;
            mSpriteName = value;
            Show(value);
        }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
    }
}
