using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to lay out objects as Unity's scene files would hold them.
/// </summary>
public static class Kit
{
    /// <summary>A UI object (RectTransform) under parent, active unless told otherwise.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    /// <summary>A plain (non-UI) object with a Transform.</summary>
    public static GameObject Node(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    /// <summary>A blank placeholder sprite named after the art it stands for.</summary>
    public static Sprite Spr(string name)
    {
        return new Sprite(name);
    }

    public static Image Img(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Obj(name, parent, active).AddComponent<Image>();
        if (sprite != null)
        {
            image.sprite = Spr(sprite);
        }
        return image;
    }

    public static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>An object with an Image and a Button; onClick is wired as the inspector would.</summary>
    public static Button Btn(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<Image>().sprite = Spr(name);
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
