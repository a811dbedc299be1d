// Stand-in for Unity's scene manager (not Unity's code): the host registers each scene's builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static readonly Dictionary<string, Action> builders = new();
    static Scene active;
    static string pending;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string sceneName)
    {
        // Throws here; Unity logs an error and loads nothing.
        if (!builders.ContainsKey(sceneName)) throw new ArgumentException($"Scene '{sceneName}' is not in the build");
        pending = sceneName;
    }

    // At the next frame: every object is destroyed, then the scene's builder runs.
    internal static void LoadPending()
    {
        if (pending == null) return;
        Engine.objects.Where(o => o.transform.parent == null).ToList().ForEach(Object.Destroy);
        active.name = pending;
        pending = null;
        builders[active.name]();
    }
}
