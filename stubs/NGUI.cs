// Stand-in for NGUI, a Unity UI asset that no registry serves: the widgets, input and events
// that Util calls, plain. NGUI's camera raises the UIEventListener events; outside the engine
// the host calls them as a player's input would.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;

    public Vector2 localSize { get { return new Vector2(width, height); } }

    public override float alpha {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UIBasicSprite : UIWidget {
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite {
    public UIAtlas atlas;
    public string spriteName;

    // The widget takes its sprite's size from the atlas.
    public void MakePixelPerfect() {
        UISpriteData sprite = atlas == null ? null : atlas.GetSprite(spriteName);
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}

public class UIAtlas : MonoBehaviour {
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) {
        return spriteList.Find(sprite => sprite.name == name);
    }
}

public class UISpriteData {
    public string name;
    public int width, height;
}

public class UITexture : UIBasicSprite {
    public Texture mainTexture;
}

public class UILabel : UIWidget {
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public Color effectColor, gradientTop, gradientBottom;

    // Each character is as wide as the font size and each line as high.
    public Vector2 printedSize {
        get {
            int longest = 0;
            string[] lines = text.Split('\n');
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            // Nothing wraps at the widget's width and there is no spacing here, while NGUI
            // measures the printed text with its font.
            return new Vector2(longest * fontSize, lines.Length * fontSize);
        }
    }
}

public class EventDelegate {
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) {
        callback = call;
    }

    public void Execute() {
        callback();
    }
}

public class UIInput : MonoBehaviour {
    public string defaultText;
    public bool isSelected;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string _value = "";

    public string value {
        get { return _value; }
        set {
            if (_value == value) return;
            _value = value;
            foreach (EventDelegate change in onChange) change.Execute();
        }
    }

    // What the Enter key does.
    public void Submit() {
        foreach (EventDelegate submit in onSubmit) submit.Execute();
    }
}

public class UIEventListener : MonoBehaviour {
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick, onDragOver, onDragOut;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go) {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIProgressBar : MonoBehaviour {
    float _value;

    public float value {
        get { return _value; }
        // Only clamps and stores here, while NGUI's UIProgressBar also redraws its foreground and
        // runs its onChange delegates.
        set { _value = Math.Max(0f, Math.Min(1f, value)); }
    }
}
