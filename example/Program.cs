// The host program: it does the engine's part on the stand-in engine. It loads "Credits", then plays
// one frame of 1/60 s for each line of standard input, holding the names on that line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Maps input words to the names Input.Held keeps, "e" to the button "Use" and "w" to the key
    /// "W"; any other word holds nothing.
    /// </summary>
    static readonly Dictionary<string, string> keys = new Dictionary<string, string>
    {
        ["e"] = "Use", ["mouse0"] = "mouse0", ["mouse1"] = "mouse1", ["escape"] = "Escape", ["space"] = "Space",
        ["w"] = "W", ["a"] = "A", ["s"] = "S", ["d"] = "D",
    };

    public static void Main()
    {
        Scenes.Register();
        // With the 320 by 240 screen that Register has just set, the mouse starts at (160, 120),
        // the integer halves of the size.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        SceneManager.LoadScene("Credits");
        PlayerLoop.Step(0);
        string scene = null;
        var shown = new List<string>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A leading number is a frame count, so "30 w" holds W for 30 frames. A failed
            // TryParse leaves frames at 0, which is why the else sets it back to 1; a count of 0
            // or less plays no frame but still prints the player line.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int frames = 1;
            if (words.Count > 0 && int.TryParse(words[0], out frames))
                words.RemoveAt(0);
            else
                frames = 1;
            Hold(words);
            for (int i = 0; i < frames; i++)
            {
                PlayerLoop.Step();
                if (SceneManager.GetActiveScene().name != scene)
                    Console.WriteLine("scene: " + (scene = SceneManager.GetActiveScene().name));
                // Texts are compared whole against the frame before. One that stays on screen
                // prints once, while a message written out a letter per frame prints "H", then
                // "He", and so on.
                var texts = ShownTexts();
                foreach (var text in texts.Where(t => !shown.Contains(t)))
                    Console.WriteLine("text: " + text);
                shown = texts;
            }
            var player = GameObject.Find("Player");
            if (player != null)
            {
                var controller = player.GetComponent<PlayerController>();
                var flashlight = GameObject.Find("Flashlight");
                Console.WriteLine("player " + player.transform.position + " facing " + (Vector2)player.transform.up
                    + (controller.dead ? " dead" : "") + (controller.hasHook ? " hooked" : "")
                    + (flashlight == null ? " flashlight gone" : flashlight.GetComponent<FlashlightController>().isHeld ? " holding flashlight" : " flashlight dropped"));
            }
        }
    }

    /// <summary>Sets the input of a frame: held keys, buttons and mouse buttons, the axes, and the mouse at "x,y".</summary>
    public static void Hold(IEnumerable<string> words)
    {
        Input.Held = new HashSet<string>(words.Where(keys.ContainsKey).Select(w => keys[w]));
        Input.Axes["Horizontal"] = (Input.Held.Contains("D") ? 1 : 0) - (Input.Held.Contains("A") ? 1 : 0);
        Input.Axes["Vertical"] = (Input.Held.Contains("W") ? 1 : 0) - (Input.Held.Contains("S") ? 1 : 0);
        // Each word with a comma moves the mouse, and the last one wins: "200,100" gives (200,
        // 100, 0).
        foreach (var position in words.Where(w => w.Contains(',')).Select(w => w.Split(',')))
            Input.mousePosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), 0);
    }

    /// <summary>The texts on screen, read back from the glyphs of the font that the last frame drew; shadows left out.</summary>
    public static List<string> ShownTexts()
    {
        var texts = new List<string>();
        Rect first = default, last = default;
        // Only glyphs of the shared font count, and black ones are left out because shadows are
        // drawn black.
        foreach (var glyph in Graphics.drawn.Where(d => d.texture == Scenes.Font && !d.color.Equals(Color.black)))
        {
            // The source rect picks a cell of the font's 16 by 16 grid, with rows counted from the
            // top. For x 0.25 and y 0.75 the code is 4 * 16 + 4 = 68.
            var character = (char)(Math.Round((1 - glyph.source.y) * 16) * 16 + Math.Round(glyph.source.x * 16));
            // A glyph 8 px right of the last one on the same y extends the text. One at the first
            // glyph's x, with y lower than the last by 12 (8 + LineVerticalDistance), joins as a
            // new line after "]", so "AB" over "CD" reads "AB]CD".
            if (texts.Count > 0 && glyph.rect.y == last.y && glyph.rect.x == last.x + 8)
                texts[texts.Count - 1] += character;
            else if (texts.Count > 0 && glyph.rect.y == last.y - 8 - Scenes.LineVerticalDistance && glyph.rect.x == first.x)
                texts[texts.Count - 1] += "]" + character;
            else
            {
                texts.Add(character.ToString());
                first = glyph.rect;
            }
            last = glyph.rect;
        }
        return texts;
    }
}
