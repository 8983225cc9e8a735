using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

/// <summary>
/// Makes the GameObjects of a scene, each under its parent, as the scene file would hold them.
/// </summary>
public static class SceneParts
{
    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent?.transform);
        return child;
    }

    /// <summary>
    /// A child holding a T. The scene's root stays inactive while it is built, so components get
    /// their fields before Awake, as Unity's scene load gives them.
    /// </summary>
    public static T Make<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    public static Text MakeText(GameObject parent, string name, string text = "")
    {
        var label = Make<Text>(parent, name);
        label.text = text;
        return label;
    }

    public static Button MakeButton(GameObject parent, string name)
    {
        var button = Make<Button>(parent, name);
        button.image = button.gameObject.AddComponent<Image>();
        return button;
    }

    public static Slider MakeSlider(GameObject parent, string name, float max, float value = 0)
    {
        var slider = Make<Slider>(parent, name);
        slider.image = slider.gameObject.AddComponent<Image>();
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }

    public static LocalizedString Localized(string text) => new LocalizedString(text);

    public static Sprite Blank(string name) => new Sprite(name);
}
