// The host's scene-building helpers: what a scene file would hold, made in code (art as blank placeholders).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Creates scene objects in code. Obj makes a named GameObject under an optional parent; the other
/// helpers add one component to a fresh object from Obj and configure it, so each call yields a new
/// object. Inactive returns its argument, so a helper's result can be wrapped in place.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, x, y and z below are relative to the parent; without a
        // parent they are world coordinates.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static Slider Slider(string name, Transform parent, float min, float max, UnityAction<float> onChange)
    {
        Slider slider = Add<Slider>(name, parent);
        slider.minValue = min;
        slider.maxValue = max;
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    public static GameObject Inactive(GameObject go)
    {
        // Deactivating right after creation keeps the object and its children from running until
        // something activates them.
        go.SetActive(false);
        return go;
    }

    public static Animator Animator(GameObject go, params string[] states)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach (string state in states) animator.AddState(state, 1f);
        return animator;
    }

    public static AnimationEvent Event(float time, string function)
    {
        return new AnimationEvent { time = time, functionName = function };
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return AudioClip.Create(name, length);
    }
}
