/*
 * Runs the Credits and TheEnd scenes by holding input for counted frames, or by setting
 * ProgressManager.progress directly and stepping zero-time frames so time adds nothing. Then it
 * reads the shown texts and the active scene. The last case draws text straight through a text
 * component and checks the recorded draw calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
    [Fact]
    public void IntroShowsItsTextsZoomsAndLoadsMain()
    {
        Play.Load("Credits");
        // The texts follow in timed windows: 200 frames in, then 240 later, then the zoom, then
        // Main.
        Play.Frames(200);
        Assert.Equal(new[] { "Made in 72 hours for the #meatlyjam 16" }, Program.ShownTexts());
        Play.Frames(240);
        Assert.Equal(new[] { "dalsabex]PriroLix]Taltazo" }, Program.ShownTexts());
        var camera = Play.Find<Camera>("Game Camera");
        Play.Frames(240);
        Assert.True(camera.orthographicSize < 120);
        Play.Frames(60);
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void IntroSkipGoesToTheZoom()
    {
        Play.Load("Credits");
        // Space held for 60 frames skips to the zoom, which still takes 61 frames after release.
        Play.Frames(60, "space");
        Play.Frames(1);
        Assert.Equal("Credits", Play.Scene);
        Play.Frames(61);
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void EndingShowsFourteenTextsAndLoadsMain()
    {
        Play.Load("TheEnd");
        var progress = Play.Find<ProgressManager>("Progress");
        var texts = Enumerable.Range(0, 14).Select(i =>
        {
            // Window i shows text at 3 + 4i + 1.5 and none at 3 + 4i + 3.5. For i = 0 that means
            // 4.5 and 6.5, and for i = 13 it means 56.5 and 58.5.
            progress.progress = 3 + 4 * i + 1.5f;
            PlayerLoop.Step(0);
            var text = Program.ShownTexts().Single();
            progress.progress = 3 + 4 * i + 3.5f;
            PlayerLoop.Step(0);
            Assert.Empty(Program.ShownTexts());
            return text;
        }).ToList();
        Assert.Equal(14, texts.Distinct().Count());
        progress.progress = 65;
        Play.Frames(1);
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void EndingSkipLoadsMainAtOnce()
    {
        Play.Load("TheEnd");
        Play.Frames(1, "mouse0");
        Play.Frames(1);
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void TextWindowBoundsShowNothing()
    {
        Play.Load("Credits");
        var progress = Play.Find<ProgressManager>("Progress");
        // The window edges themselves show nothing.
        foreach (var bound in new[] { 3f, 6f, 7f, 10f })
        {
            progress.progress = bound;
            PlayerLoop.Step(0);
            Assert.Empty(Program.ShownTexts());
        }
    }

    [Fact]
    public void GlyphsComeFromTheSheetLineByLineWithFadeAndShadow()
    {
        Play.Load("Empty");
        var ui = Scenes.AddText(new GameObject("Text"));
        Graphics.drawn.Clear();
        ui.DrawTextFadedShadowed("AB]C", new Vector2(10, 20), Color.white, Color.black, new Color(0, 0, 1));
        // Eight shadow passes, each over all three glyphs, come first. A and B advance 8 units,
        // and "]" returns to x 10 and drops y by 12.
        var shadows = Graphics.drawn.Take(24).ToList();
        var glyphs = Graphics.drawn.Skip(24).ToList();
        Assert.All(shadows, d => Assert.Equal(new Color(0, 0, 1), d.color));
        Assert.Equal(new[] { -1f, 1, 0, 0, -1, -1, 1, 1 }, shadows.Where((d, i) => i % 3 == 0).Select(d => d.rect.x - 10));
        Assert.Equal(new[] { (10f, 20f), (18f, 20f), (10f, 8f) }, glyphs.Select(d => (d.rect.x, d.rect.y)));
        Assert.Equal(new Rect(1 / 16f, 1 - 4 / 16f, 1 / 16f, -1 / 16f), glyphs[0].source);
        Assert.Equal(Color.white, glyphs[0].color);
        Assert.Equal(Color.black, glyphs[2].color);
        // The width follows the longest line at 8 units per glyph.
        Assert.Equal(new Vector2(24, 8), ui.getTextSize("AB]CDE"));
        Assert.Equal(new Vector2(16, 8), ui.getTextSize("AB"));
    }
}
