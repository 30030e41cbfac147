using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's frame loop: loads scenes, holds keys for frames, clicks, slides, and prints the
/// screen as text.
/// </summary>
public static class Play
{
    /// <summary>Loads a scene by name and runs its first frame with no key held.</summary>
    public static void Load(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    /// <summary>Holds the keys (the engine's names, or KeyCode names) for n frames.</summary>
    public static void Frames(int n, params string[] keys)
    {
        var codes = keys.Select(Key).ToList();
        for (int i = 0; i < n && !Host.quit; i++)
        {
            Input.SetKeys(codes);
            Host.Frame();
        }
    }

    /// <summary>
    /// One typed line: key names held together for one frame, or for N frames with a last "*N";
    /// "click NAME"; "slide NAME VALUE".
    /// </summary>
    public static void Line(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length >= 2 && words[0] == "click")
        {
            if (!Host.Click(words[1])) Console.WriteLine("no button to click: " + words[1]);
            Frames(1);
            return;
        }
        if (words.Length == 3 && words[0] == "slide")
        {
            var slider = Host.Objects().Find(o => o.name == words[1] && o.GetComponent<Slider>() != null);
            if (slider == null) Console.WriteLine("no slider: " + words[1]);
            else slider.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
            Frames(1);
            return;
        }
        int n = 1;
        if (words.Length > 0 && words[^1].Contains('*'))
        {
            var last = words[^1].Split('*');
            n = int.Parse(last[1]);
            words[^1] = last[0];
        }
        Frames(n, words.Where(w => w != "").ToArray());
    }

    private static KeyCode Key(string name)
    {
        if (Enum.TryParse<KeyCode>(name, true, out var code) && name.Length > 1) return code;
        return Input.ToKeyCode(name.Replace('_', ' ').ToLowerInvariant());
    }

    /// <summary>The scene's name, each active text and slider, and the player's position.</summary>
    public static string Screen()
    {
        var s = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
        foreach (var go in Host.Objects())
        {
            var text = go.GetComponent<Text>();
            var slider = go.GetComponent<Slider>();
            if (text != null && text.enabled) s.Append("  " + go.name + ": " + text.text.Replace("\n", " ") + "\n");
            if (slider != null && slider.enabled) s.Append("  " + go.name + ": " + Num(slider.value) + "/" + Num(slider.maxValue) + "\n");
        }
        var selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        if (selected != null && selected.activeInHierarchy) s.Append("  selected: " + selected.name + "\n");
        var player = GameObject.FindWithTag("Player");
        if (player != null) s.Append("  player: (" + Num(player.transform.position.x) + ", " + Num(player.transform.position.y) + ")\n");
        return s.ToString().TrimEnd('\n');
    }

    private static string Num(float f)
    {
        float r = MathF.Round(f, 2);
        return (r == 0 ? 0 : r).ToString("0.##", CultureInfo.InvariantCulture);
    }
}

/// <summary>The host's: keeps the camera over the player, as the editor's camera rig would.</summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        if (target != null) transform.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
    }
}
