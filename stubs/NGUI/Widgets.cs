// Stand-in for NGUI's widgets and input: labels, sprites, textures, panels, grids, buttons,
// toggles, the event listener that a test or a driver fires in place of a finger, the spring that
// scrolls a panel, and the drag-to-spin helper. Nothing is drawn: what a window shows is read from
// its labels and sprites.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public void MakePixelPerfect() { }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    float fillAmount_ = 1f;

    /// <summary>Kept within 0..1, as NGUI does.</summary>
    public float fillAmount
    {
        get { return fillAmount_; }
        set { fillAmount_ = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

/// <summary>Lays its children out in name order, one row of cellWidth steps (or maxPerLine a row).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;

    List<Transform> ChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        return list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = ChildList();
        return index < list.Count ? list[index] : null;
    }

    public void Reposition()
    {
        List<Transform> list = ChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i;
            int y = maxPerLine > 0 ? i / maxPerLine : 0;
            list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

public class UIButton : MonoBehaviour { }

public class UIToggle : MonoBehaviour
{
    public bool value;
}

/// <summary>Holds the handlers of one object; whoever stands in for the finger invokes them.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>Moves its panel towards target on unscaled time, then disables itself.</summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        Vector3 next = Vector3.Lerp(transform.localPosition, target, strength * Time.unscaledDeltaTime);
        Vector3 left = target - next;
        if (left.x * left.x + left.y * left.y + left.z * left.z < 0.01f)
        {
            next = target;
            enabled = false;
        }
        transform.localPosition = next;
    }
}

/// <summary>Turns its target (or itself) about the vertical axis when dragged.</summary>
public class SpinWithMouse : MonoBehaviour
{
    public Transform target;
    public float speed = 1f;

    void OnDrag(Vector2 delta)
    {
        Transform t = target != null ? target : transform;
        t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
    }
}
