// Stand-in for the Unity engine (not Unity's code): objects, components, the frame and its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();

    // One frame, called by the host.
    public static void Frame()
    {
        SceneManager.LoadPending();
        Active().ForEach(b => b.Wake());
        foreach (Behaviour b in Active().Where(b => !b.started))
        {
            b.started = true;
            b.Call("Start");
        }
        // Each frame is a fixed 0.02 s here and FixedUpdate runs exactly once. Unity measures real
        // frame time and may run FixedUpdate zero or several times in a frame.
        Time.deltaTime = Time.fixedDeltaTime = 0.02f;
        Time.time += Time.deltaTime;
        Run("FixedUpdate");
        InputAction.Update();
        Run("Update");
        Resume(wait => wait is not WaitForEndOfFrame && !(wait is WaitForSeconds seconds && seconds.until > Time.time));
        Resume(wait => wait is WaitForEndOfFrame);
        Devices.EndFrame();
        Time.frameCount++;
    }

    internal static List<Behaviour> Active() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).ToList();

    static void Run(string method)
    {
        foreach (Behaviour b in Active())
            if (b.started && b.enabled && b.gameObject.activeInHierarchy) b.Call(method);
    }

    static void Resume(Func<object, bool> due)
    {
        foreach (var coroutine in coroutines.Where(c => due(c.routine.Current)).ToList())
        {
            coroutines.Remove(coroutine);
            if (coroutine.routine.MoveNext()) coroutines.Add(coroutine);
        }
    }
}

public class Object
{
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Copy(original, null);
        copy.name += "(Clone)";
        copy.SetActive(true);
        copy.transform.position = position;
        Engine.Active().ForEach(b => b.Wake());
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent)
    {
        GameObject copy = new(original.name) { tag = original.tag };
        copy.SetActive(original.activeSelf);
        copy.components.Clear();
        copy.components.AddRange(original.components.Select(c => (Component)c.MemberwiseClone()));
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.parent = parent;
        foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform);
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        // The object leaves the list at once here and OnDestroy is never called. Unity destroys at
        // the end of the frame and calls OnDestroy.
        if (obj == null || !Engine.objects.Remove(obj)) return;
        foreach (Behaviour b in obj.components.OfType<Behaviour>())
            if (b.woke && b.enabled && obj.activeInHierarchy) b.Call("OnDisable");
        Engine.coroutines.RemoveAll(c => c.owner.gameObject == obj);
        foreach (Transform child in obj.transform) Destroy(child.gameObject);
    }
}

public class GameObject : Object
{
    public string name, tag;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// This only sets the flag. In Unity, activating an object also runs Awake and OnEnable, and
    /// deactivating runs OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new() { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : Component
    {
        T found = GetComponent<T>();
        foreach (Transform child in transform) found ??= child.GetComponentInChildren<T>();
        return found;
    }
}

public class Behaviour : Component
{
    private bool isEnabled = true;
    internal bool woke, started;

    public bool enabled
    {
        get => isEnabled;
        set
        {
            if (value == isEnabled) return;
            isEnabled = value;
            if (woke && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
        }
    }

    internal void Wake()
    {
        if (woke) return;
        woke = true;
        Call("Awake");
        if (enabled) Call("OnEnable");
    }

    // The scripts' lifecycle methods are private: called by name, as Unity does.
    internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
    }
}

public class WaitForSeconds(float seconds)
{
    internal readonly float until = Time.time + seconds;
}

public class WaitForEndOfFrame { }

public class SerializeField : Attribute { }

public static class Time
{
    public static float deltaTime, fixedDeltaTime, time;
    public static int frameCount;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible;
}

public static class Application
{
    public static bool isEditor;
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}

public enum KeyCode { M }

// The old input manager.
public static class Input
{
    public static bool GetKeyDown(KeyCode key) => Devices.WentDown("<Keyboard>/" + key.ToString().ToLower());

    /// <summary>
    /// Any axis name other than "Mouse X" reads the vertical mouse movement here, whereas Unity
    /// throws for an axis that is not set up.
    /// </summary>
    public static float GetAxis(string axisName) => axisName == "Mouse X" ? Devices.mouseDelta.x : Devices.mouseDelta.y;
}
