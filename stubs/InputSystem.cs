// Stand-in for Unity's Input System (not Unity's code): actions read the device state that the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem;

// The held control paths and the mouse movement of the coming frame.
public static class Devices
{
    public static readonly HashSet<string> held = new();
    public static Vector2 mouseDelta;
    static HashSet<string> heldLastFrame = new();

    internal static bool WentDown(string path) => held.Contains(path) && !heldLastFrame.Contains(path);

    internal static void EndFrame()
    {
        heldLastFrame = new(held);
        mouseDelta = default;
    }
}

public class InputAction
{
    static readonly List<InputAction> enabledActions = new();
    readonly Dictionary<string, string> bindings = new(); // by the part of a composite, else by the path
    bool performedThisFrame;

    public event Action<CallbackContext> performed;

    public InputAction(string name = null, string binding = null)
    {
        if (binding != null) bindings[binding] = binding;
    }

    public CompositeSyntax AddCompositeBinding(string composite) => new(this);

    public void Enable()
    {
        if (!enabledActions.Contains(this)) enabledActions.Add(this);
    }

    public void Disable() => enabledActions.Remove(this);

    public bool WasPerformedThisFrame() => performedThisFrame;

    // A button reads 1 while held; a 2D composite reads its normalized direction.
    public TValue ReadValue<TValue>() where TValue : struct
    {
        if (typeof(TValue) != typeof(Vector2)) return (TValue)(object)(bindings.Values.Any(Devices.held.Contains) ? 1f : 0f);
        float x = Held("Right") - Held("Left"), y = Held("Up") - Held("Down"), length = MathF.Sqrt(x * x + y * y);
        return (TValue)(object)(length > 0 ? new Vector2(x / length, y / length) : default);
    }

    float Held(string part) => bindings.TryGetValue(part, out string path) && Devices.held.Contains(path) ? 1 : 0;

    internal static void Update()
    {
        foreach (InputAction action in enabledActions.ToList())
        {
            action.performedThisFrame = action.bindings.Values.Any(Devices.WentDown);
            // The callback gets an empty context here, unlike Unity, whose context carries the
            // control and value.
            if (action.performedThisFrame) action.performed?.Invoke(default);
        }
    }

    public struct CallbackContext { }

    public struct CompositeSyntax(InputAction action)
    {
        public CompositeSyntax With(string name, string binding)
        {
            action.bindings[name] = binding;
            return this;
        }
    }
}
