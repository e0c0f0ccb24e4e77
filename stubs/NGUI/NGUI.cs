// Replacement for the NGUI UI library (global namespace, as in Unity): not NGUI's code. Only the
// members the game calls, doing their work on the engine stand-in's objects: labels, sprites,
// sliders, inputs, grids that lay out their children, and buttons that send their message.
using System;
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
    public static void Log(string text) { Debug.Log(text); }
}

public static class NGUITools
{
    public static float soundVolume = 1f;
    /// <summary>No audio device here: the clip is not played.</summary>
    public static AudioSource PlaySound(AudioClip clip) { return null; }
    /// <summary>Both ends inclusive.</summary>
    public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
}

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = string.Empty;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; } = string.Empty;
}

public class UIAtlas : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
    float m_value = 1f;
    public float sliderValue { get { return m_value; } set { m_value = Math.Clamp(value, 0f, 1f); } }
}

public class UIInput : MonoBehaviour
{
    public string text { get; set; } = string.Empty;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange { get; set; }
    public void Refresh() { }
}

public class UIDraggablePanel : MonoBehaviour { }
public class UIButtonSound : MonoBehaviour { }

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
}

/// <summary>Sends functionName to target (its own object when none is set) with this button's object, as a click does.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get { return GetComponent<Collider>().enabled; }
        set { GetComponent<Collider>().enabled = value; }
    }
}

public class UIImageButton : MonoBehaviour
{
    public bool isEnabled
    {
        get { return GetComponent<Collider>().enabled; }
        set
        {
            if (GetComponent<Collider>().enabled == value) return;
            GetComponent<Collider>().enabled = value;
            UpdateImage();
        }
    }

    /// <summary>Shows the button's sprite normal when enabled and greyed when not.</summary>
    public void UpdateImage() { GetComponent<UISprite>().color = isEnabled ? Color.white : Color.gray; }
}

/// <summary>No localisation table ships here, so a label shows its key.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;
    public void Localize() { GetComponent<UILabel>().text = key; }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool hideInactive = true;

    void Update()
    {
        if (repositionNow) { repositionNow = false; Reposition(); }
    }

    /// <summary>Lays the children out in cells, left to right (or top to bottom), wrapping after maxPerLine.</summary>
    public void Reposition()
    {
        int x = 0, y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

/// <summary>Moves the object to the target's place (at once: no frames of easing here).</summary>
public class TweenTransform : MonoBehaviour
{
    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        go.transform.localPosition = to.localPosition;
        go.transform.localEulerAngles = to.localEulerAngles;
        return go.GetComponent<TweenTransform>();
    }
}
