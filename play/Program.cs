// The start: a console host doing the engine's part. It builds the scenes, loads the menu and runs
// frames on typed commands, one a line, until quit or the end of input.
using System;
using Object = UnityEngine.Object;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineHost.LoadScene(0);
        // The menu hides its buttons for its first frame and shows them on the second.
        Frames(2);
        string line;
        while (!EngineHost.Quitting && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("Cannot do that: " + e.Message); }
        }
        if (!EngineHost.Quitting) Application.Quit();
    }

    static int Count(string[] words, int index) { return words.Length > index ? int.Parse(words[index]) : 1; }

    static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.Quitting; i++) EngineHost.Frame();
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "key":
                KeyCode[] keys = words[1].Split('+').Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
                foreach (KeyCode k in keys) EngineHost.Hold(k);
                Frames(Count(words, 2));
                foreach (KeyCode k in keys) EngineHost.Release(k);
                break;
            case "mouse":
                EngineHost.Mouse(float.Parse(words[1]), float.Parse(words[2]));
                Frames(Count(words, 3));
                EngineHost.Mouse(0, 0);
                break;
            case "click":
                if (!EngineHost.Click(words[1])) Console.WriteLine("No active button named " + words[1]);
                EngineHost.Frame();
                break;
            case "wait": Frames(Count(words, 1)); break;
            case "show":
                if (words.Length > 1) ShowObject(words[1]); else ShowScreen();
                break;
            case "send":
                GameObject target = FindAny(words[1]);
                object arg = words.Length > 3 ? (int.TryParse(words[3], out int n) ? n : (object)words[3]) : null;
                target.SendMessage(words[2], arg);
                break;
            case "gizmos": EngineHost.DrawGizmos(); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("Commands: key K[+K...] [N], mouse DX DY [N], click NAME, wait N, show [NAME], send NAME METHOD [ARG], gizmos, quit"); break;
        }
    }

    static GameObject FindAny(string name)
    {
        return Scenes.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static void ShowScreen()
    {
        foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>().Where(c => c.enabled))
        {
            Console.WriteLine("[" + canvas.name + "]");
            foreach (TextMeshProUGUI text in canvas.GetComponentsInChildren<TextMeshProUGUI>().Where(t => t.text != ""))
                Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " | "));
            foreach (progressbar bar in canvas.GetComponentsInChildren<progressbar>())
                Console.WriteLine("  " + bar.name + ": " + bar.current + " of " + bar.min + ".." + bar.max);
            foreach (Image image in canvas.GetComponentsInChildren<Image>().Where(i => i.name.Contains("Crosshair")))
                Console.WriteLine("  " + image.name + " size: " + image.rectTransform.sizeDelta);
        }
        Camera[] cameras = Object.FindObjectsOfType<Camera>();
        Camera camera = cameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        if (camera != null) Console.WriteLine("Field of view: " + camera.fieldOfView.ToString("F1") + (camera.enabled ? "" : " (camera off)"));
        foreach (Camera other in cameras.Where(c => c.enabled && c != camera))
            Console.WriteLine(other.name + " camera on, field of view " + other.fieldOfView.ToString("F1"));
        PlayerMovment player = Object.FindObjectOfType<PlayerMovment>();
        if (player != null)
            Console.WriteLine("Player at " + player.transform.position + ", health " + player.GetComponent<Health>().health + ", armor " + player.GetComponent<Armor>().armor
                + ", xp " + player.xp + ", level " + player.playerLevel + ", stage " + player.stageLevel);
        Console.WriteLine("Cursor: " + Cursor.lockState + ", time scale " + Time.timeScale);
    }

    static void ShowObject(string name)
    {
        GameObject go = FindAny(name);
        Console.WriteLine(go.name + " at " + go.transform.position + ", rotation " + go.transform.rotation + ", " + (go.activeInHierarchy ? "active" : "inactive"));
        Health health = go.GetComponentInChildren<Health>();
        if (health != null) Console.WriteLine("  Health " + health.health + "/" + health.maxHealth);
        Armor armor = go.GetComponentInChildren<Armor>();
        if (armor != null) Console.WriteLine("  Armor " + armor.armor + "/" + armor.maxArmor);
        Animator animator = go.GetComponent<Animator>();
        if (animator != null) Console.WriteLine("  Animator " + string.Join(", ", animator.parameters.Where(p => p.Value).Select(p => p.Key)));
    }
}
