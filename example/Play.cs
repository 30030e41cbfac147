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
    /// "click NAME"; "slide NAME VALUE"; "mouse X Y" in screen pixels.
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
        if (words.Length == 3 && words[0] == "mouse")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
            Frames(1);
            return;
        }
        int n = 1;
        if (words.Length > 0 && words[^1].Split('*') is var last && last.Length == 2 && int.TryParse(last[1], out var count))
        {
            n = count;
            words[^1] = last[0];
        }
        var keys = words.Where(w => w != "").ToArray();
        var unknown = keys.FirstOrDefault(w => !Known(w));
        if (unknown != null) Console.WriteLine("no key: " + unknown);
        else Frames(n, keys);
    }

    private static KeyCode Key(string name)
    {
        if (name.Length > 1 && Enum.TryParse<KeyCode>(name, true, out var code) && Enum.IsDefined(code)) return code;
        return Input.ToKeyCode(name.Replace('_', ' ').ToLowerInvariant());
    }

    private static bool Known(string name)
    {
        try { Key(name); return true; }
        catch (ArgumentException) { return false; }
    }

    /// <summary>
    /// The scene's name, each active text, slider and image, each sprite the camera sees, and the
    /// player's position.
    /// </summary>
    public static string Screen()
    {
        var s = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
        foreach (var go in Host.Objects())
        {
            var text = go.GetComponent<Text>();
            var slider = go.GetComponent<Slider>();
            var image = go.GetComponent<Image>();
            if (text != null && text.enabled) s.Append("  " + go.name + ": " + text.text.Replace("\n", " ") + "\n");
            if (slider != null && slider.enabled) s.Append("  " + go.name + ": " + Num(slider.value) + "/" + Num(slider.maxValue) + "\n");
            if (image != null && image.enabled && image.sprite != null) s.Append("  " + go.name + ": " + image.sprite.name + "\n");
        }
        foreach (var go in Host.Objects())
        {
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.isVisible && go.tag != "Player") s.Append("  " + go.name + ": " + Position(go) + "\n");
        }
        var selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        if (selected != null && selected.activeInHierarchy) s.Append("  selected: " + selected.name + "\n");
        var player = GameObject.FindWithTag("Player");
        if (player != null) s.Append("  player: " + Position(player) + "\n");
        return s.ToString().TrimEnd('\n');
    }

    private static string Position(GameObject go)
    {
        return "(" + Num(go.transform.position.x) + ", " + Num(go.transform.position.y) + ")";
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
