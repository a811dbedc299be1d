/*
 * Drives the game from the console. Main registers the scenes, loads the main menu, runs one frame
 * and prints the screen. It then reads one command per line until input ends or the application
 * quits. Run turns a command into held keys, mouse movement or a button click, and then steps one
 * frame, or as many as a wait asks for. The printed screen walks every active object's hierarchy
 * with its position, rotation and text.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: runs the frames, feeds typed commands in as input and prints the screen.
public static class Program
{
    static void Main(string[] args)
    {
        // Float parsing in Run and the printed numbers use a dot as the decimal separator whatever
        // the machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.isEditor = args.Contains("--editor");
        bool quit = false;
        // The menu's Quit raises quitting, which ends the loop before another line is read and
        // skips the final screen.
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Main menu");
        Engine.Frame();
        PrintScreen();
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            string error = Run(line);
            if (error != null) Console.WriteLine(error);
            else if (!quit) PrintScreen();
        }
    }

    // Runs a command and its frames; returns what to print instead of the screen, if anything.
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        // Each word after the command becomes a control path: "press w leftShift" holds
        // "<Keyboard>/w" and "<Keyboard>/leftShift", and leftButton is the only mouse control.
        var keys = words.Skip(1).Select(key => key == "leftButton" ? "<Mouse>/leftButton" : "<Keyboard>/" + key);
        if (command == "press") Devices.held.UnionWith(keys);
        else if (command == "release") Devices.held.ExceptWith(keys);
        else if (command == "mouse") Devices.mouseDelta = new(float.Parse(words[1]), float.Parse(words[2]));
        else if (command == "click")
        {
            // Only active objects count, and the first one with that name wins, so a hidden
            // window's buttons cannot be clicked.
            Button button = Engine.objects.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy)?.GetComponent<Button>();
            if (button == null) return $"no button {words[1]} on screen";
            button.onClick.Invoke();
        }
        else if (command != "wait") return "unknown command: " + line;
        // "wait 5" runs five frames and "wait 0" runs none; every other command runs exactly one
        // frame, so its effect is seen before the next command.
        for (int i = command == "wait" ? int.Parse(words[1]) : 1; i > 0; i--) Engine.Frame();
        return null;
    }

    static void PrintScreen()
    {
        Console.WriteLine($"frame {Time.frameCount} scene {SceneManager.GetActiveScene().name} cursor {Cursor.lockState}");
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null)) Print(root.transform, "");
    }

    static void Print(Transform transform, string indent)
    {
        // An inactive object hides its whole subtree, which keeps prefabs and closed windows off
        // the screen.
        if (!transform.gameObject.activeSelf) return;
        Vector3 p = transform.position, r = transform.localEulerAngles;
        string text = transform.GetComponent<TMP_Text>() is TMP_Text t ? $" \"{t.text}\"" : "";
        Console.WriteLine($"{indent}{transform.gameObject.name} ({F(p.x)}, {F(p.y)}, {F(p.z)}) rot ({r.x:F0}, {r.y:F0}, {r.z:F0}){text}");
        foreach (Transform child in transform) Print(child, indent + "  ");
    }

    // Adding 0 turns a rounded -0 into 0.
    static string F(float value) => (Math.Round(value, 2) + 0.0).ToString("F2");
}
