using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Small helpers for the start, which builds the objects Unity's editor would have made: blank art,
/// the camera and UI pieces. Art is a blank placeholder.
/// </summary>
public static class Build
{
    /// <summary>A blank 100x100-pixel sprite at 100 pixels a unit.</summary>
    public static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), GameConstant.PixelPerUnit);
        sprite.name = name;
        return sprite;
    }

    public static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A child with a sprite renderer showing a blank sprite.</summary>
    public static SpriteRenderer SpriteChild(string name, Transform parent, Vector3 localPosition)
    {
        var go = Child(name, parent);
        go.transform.localPosition = localPosition;
        var sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = Blank(name);
        return sr;
    }

    /// <summary>The main camera, tagged MainCamera, under a parent object that can turn it.</summary>
    public static Camera MainCamera(Vector3 position)
    {
        var rig = new GameObject("CameraRig");
        rig.transform.position = position;
        var go = Child("Main Camera", rig.transform);
        go.tag = "MainCamera";
        go.transform.localPosition = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = 5;
        go.AddComponent<AudioSource>();
        return cam;
    }

    /// <summary>A screen-space canvas: its children's positions are screen pixels, its centre the
    /// screen's centre.</summary>
    public static RectTransform Canvas(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Canvas>();
        var rt = (RectTransform)go.transform;
        rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        return rt;
    }

    public static RectTransform Panel(string name, Transform parent, Vector2 anchoredPosition, Vector2 size)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.SetParent(parent, false);
        rt.anchoredPosition = anchoredPosition;
        rt.sizeDelta = size;
        return rt;
    }

    public static Image Image(string name, Transform parent, Vector2 anchoredPosition, Vector2 size)
    {
        var img = Panel(name, parent, anchoredPosition, size).gameObject.AddComponent<Image>();
        img.sprite = Blank(name);
        return img;
    }

    public static Text Text(string name, Transform parent, Vector2 anchoredPosition, string text)
    {
        var t = Panel(name, parent, anchoredPosition, new Vector2(160, 30)).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static TextMeshProUGUI TMP(string name, Transform parent, Vector2 anchoredPosition, string text)
    {
        var t = Panel(name, parent, anchoredPosition, new Vector2(160, 30)).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>A button with a label that takes no raycasts; onClick is the inspector's listener
    /// (use a method of a component, not a lambda, when the button is part of a resource, so that
    /// clones call their own copy).</summary>
    public static Button Button(string name, Transform parent, Vector2 anchoredPosition, string label, UnityAction onClick)
    {
        var img = Image(name, parent, anchoredPosition, new Vector2(120, 40));
        var b = img.gameObject.AddComponent<Button>();
        Text("Text", img.transform, Vector2.zero, label).raycastTarget = false;
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}
