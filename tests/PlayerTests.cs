/*
 * Drives the Main scene through Play by holding keys, mouse buttons and "x,y" aim strings for
 * counted frames, then reads the player, hook, flashlight and enemy state and the active scene.
 * Each case starts with Play.Load, which steps two zero-time frames so Start calls have run before
 * any input is held. Some cases move objects by writing transforms directly between frames.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static PlayerController Player => Play.Find<PlayerController>("Player");

    /// <summary>
    /// Writes the transform directly. Callers step a frame afterwards when detection must notice
    /// the move, and skip that frame when they call a method directly.
    /// </summary>
    static void MovePlayer(float x, float y) => Player.transform.position = new Vector3(x, y, 0);

    [Fact]
    public void AxesWalkAndTheMouseAims()
    {
        Play.Load("Main");
        // Holding d and w for 30 frames must land at (30, 30), so the walk covers one unit per
        // axis per frame from the origin.
        Play.Frames(30, "d", "w");
        Assert.Equal(new Vector3(30, 30, 0).ToString(), Player.transform.position.ToString());
        Assert.True(Play.Find<Animator>("Player").GetBool("IsMoving"));
        Play.Frames(1);
        Assert.False(Play.Find<Animator>("Player").GetBool("IsMoving"));
        // Aiming at "320,120", right of the 160,120 mouse position Play.Load sets, must turn the
        // player's up axis to +x.
        Play.Frames(60, "320,120");
        Assert.Equal(new Vector2(1, 0).ToString(), ((Vector2)Player.transform.up).ToString());
    }

    [Fact]
    public void UseReachesInteractablesInRangeAndDropsTheOthers()
    {
        Play.Load("Main");
        var door = Play.Find<Collider2D>("Door");
        MovePlayer(40, 0);
        // An idle frame lets the detector register the door before "e" is held. After the move
        // away, using again leaves the already disabled door as it is.
        Play.Frames(1);
        Play.Frames(1, "e");
        Assert.False(door.enabled);
        MovePlayer(40, 50);
        Play.Frames(1);
        Play.Frames(1, "e");
        Assert.False(door.enabled);
    }

    [Fact]
    public void InteractionDropsWhatIsOutOfReachWithoutAnExit()
    {
        Play.Load("Main");
        var door = Play.Find<Collider2D>("Door");
        // The player leaves without a stepped frame, so no exit callback runs and Interaction
        // itself must skip the out-of-reach door. The call back in range also leaves it enabled,
        // so the entry was dropped rather than kept.
        MovePlayer(40, 0);
        Play.Frames(1);
        MovePlayer(40, 60);
        Play.Find<InteractionDetector>("Interaction Detector").Interaction(Player);
        Assert.True(door.enabled);
        MovePlayer(40, 0);
        Play.Find<InteractionDetector>("Interaction Detector").Interaction(Player);
        Assert.True(door.enabled);
    }

    [Fact]
    public void HookOnAWallDragsThePlayerThere()
    {
        Play.Load("Main");
        Play.Frames(30, "160,240");
        Play.Frames(1, "mouse0");
        Play.Frames(2);
        Assert.Equal(Player.transform.position.ToString(), GameObject.Find("Chain Link(Clone)").transform.position.ToString());
        Assert.True(GameObject.Find("Hook(Clone)").GetComponents<AudioSource>()[0].isPlaying);
        // After 90 more frames the hook is released, the player's y is inside the band, and the
        // break clip is set.
        Play.Frames(90);
        Assert.False(Player.hasHook);
        Assert.InRange(Player.transform.position.y, 60, 88 - 24 + 10);
        Assert.Null(GameObject.Find("Chain Link(Clone)"));
        Assert.Equal("hook break", Play.Find<AudioSource>("Hook Sound").clip.name);
    }

    [Theory]
    [InlineData("160,0", 72)]
    [InlineData("320,120", 48)]
    public void HookBreaksPastItsRangeOrOnAnyOtherHit(string aim, int frames)
    {
        Play.Load("Main");
        // The break must fall in the last five frames. For the downward aim, the hook still holds
        // after the click frame plus 67 frames and is gone after 72. The undragged player stays at
        // the origin.
        Play.Frames(30, aim);
        Play.Frames(1, "mouse0", aim);
        Play.Frames(frames - 5, aim);
        Assert.True(Player.hasHook);
        Play.Frames(5, aim);
        Assert.False(Player.hasHook);
        Assert.Equal(Vector3.zero.ToString(), Player.transform.position.ToString());
    }

    [Fact]
    public void SecondClickReleasesTheHook()
    {
        Play.Load("Main");
        Play.Frames(1, "mouse0");
        Play.Frames(3);
        Play.Frames(1, "mouse0");
        Play.Frames(1);
        Assert.False(Player.hasHook);
        Assert.Null(GameObject.Find("Hook(Clone)"));
    }

    [Fact]
    public void HookPullsACrateToThePlayer()
    {
        Play.Load("Main");
        var crate = GameObject.Find("Crate");
        // The recorder logs the crate's outputs in order, so exactly one start followed by one
        // stop is expected over the whole pull.
        var recorder = Recorder.Wire(crate, "OnMoveStart", "OnMoveStop");
        Play.Frames(30, "0,120");
        Play.Frames(1, "mouse0", "0,120");
        Play.Frames(150);
        Assert.Equal(new[] { "OnMoveStart", "OnMoveStop" }, recorder.outputs);
        Assert.InRange(crate.transform.position.x, -40, -25);
        Assert.False(Player.hasHook);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PulledCrateStopsWhenItCollides(bool crushing)
    {
        Play.Load("Main");
        var crate = GameObject.Find("Crate");
        // Swaps the crate for a pullable FuncCrushing object at x -100, so both pull paths meet
        // the same block at x -70.
        if (crushing)
        {
            Object.Destroy(crate);
            crate = Scenes.Make("Crusher", -100, 0, null, "Pullable");
            Scenes.Collider(crate, 6, false);
            crate.AddComponent<FuncCrushing>().With("pullSpeed", 1f);
        }
        Scenes.Collider(Scenes.Make("Block", -70, 10), 6, false);
        Play.Frames(30, "0,120");
        Play.Frames(1, "mouse0", "0,120");
        Play.Frames(150);
        Assert.False(Player.hasHook);
        Assert.InRange(crate.transform.position.x, -80, -70);
    }

    [Fact]
    public void FlashlightRidesDropsHighlightsAndFlickers()
    {
        Play.Load("Main");
        var flashlight = Play.Find<FlashlightController>("Flashlight");
        var sprite = Play.Find<SpriteRenderer>("Flashlight Sprite");
        var cone = Play.Find<SpriteRenderer>("Light Cone");
        var sound = Play.Find<AudioSource>("Flashlight");
        // The sound is stopped by hand so the later check shows that nothing restarts it within 13
        // frames, by which point the cone is on.
        Play.Frames(1);
        Assert.Equal(new Vector3(8, 3, 0).ToString(), flashlight.transform.position.ToString());
        Assert.False(cone.enabled);
        Assert.StartsWith("flicker", sound.clip.name);
        Assert.True(sound.isPlaying);
        sound.Stop();
        Play.Frames(13);
        Assert.True(cone.enabled);
        Assert.False(sound.isPlaying);
        Play.Frames(1, "mouse1");
        Play.Frames(1);
        Assert.False(flashlight.isHeld);
        Assert.Equal("flashlight highlighted", sprite.sprite.name);
        Play.Frames(1, "mouse1");
        Assert.True(flashlight.isHeld);
        // Walking right for 30 frames takes the player out of reach, so the highlight clears and a
        // press no longer picks the light up.
        Play.Frames(1, "mouse1");
        Play.Frames(30, "d");
        Assert.Equal("flashlight", sprite.sprite.name);
        Play.Frames(1, "mouse1");
        Assert.False(flashlight.isHeld);
    }

    [Fact]
    public void PitKillsThePlayerAndAnyKeyRestarts()
    {
        Play.Load("Main");
        Play.Frames(30, "s");
        Assert.False(Player.dead);
        Play.Frames(30, "s");
        Assert.True(Player.dead);
        Assert.True(Play.Find<AudioSource>("Death Sound").isPlaying);
        Assert.True(Play.Find<Animator>("Player").GetBool("IsDeadFalling"));
        Assert.Null(GameObject.Find("Flashlight"));
        // The body must not move for ten frames, and then any key, here "e", loads Credits.
        var body = Player.transform.position;
        Play.Frames(10);
        Assert.Equal(body.ToString(), Player.transform.position.ToString());
        Play.Frames(1, "e");
        Assert.Equal("Credits", Play.Scene);
    }

    [Fact]
    public void PitStopsAPlayerTheHookDrags()
    {
        Play.Load("Main");
        // Moving the pit into the upward drag path makes it catch the player mid-pull.
        GameObject.Find("Pit").transform.position = new Vector3(0, 30, 0);
        Play.Frames(30, "160,240");
        Play.Frames(1, "mouse0");
        Play.Frames(90);
        Assert.True(Player.dead);
        Assert.False(Player.hasHook);
        Assert.InRange(Player.transform.position.y, 10, 30);
    }

    [Fact]
    public void EnemyChargesWhatItSeesAndKillsOnTheGround()
    {
        Play.Load("Main");
        var enemy = GameObject.Find("Enemy");
        // With its default facing the enemy misses the player for 30 frames. Turning its up axis
        // toward the origin starts the attack on the next frame.
        enemy.transform.position = new Vector3(-40, 40, 0);
        Play.Frames(30);
        Assert.False(Play.Find<Animator>("Enemy").GetBool("Attack"));
        enemy.transform.up = new Vector3(1, -1, 0);
        Play.Frames(1);
        Assert.True(Play.Find<Animator>("Enemy").GetBool("Attack"));
        Play.Frames(60);
        Assert.False(Player.dead);
        Play.Frames(5);
        Assert.True(Player.dead);
        Assert.True(Play.Find<Animator>("Player").GetBool("IsDeadOnGround"));
        var flashlight = Play.Find<FlashlightController>("Flashlight");
        Assert.False(flashlight.isHeld);
        Assert.True(flashlight.dying);
    }

    [Fact]
    public void EnemySearchesTheLastKnownSpotThenIdles()
    {
        Play.Load("Main");
        var enemy = GameObject.Find("Enemy");
        var animator = Play.Find<Animator>("Enemy");
        enemy.transform.position = new Vector3(-50, 50, 0);
        enemy.transform.up = new Vector3(1, -1, 0);
        Play.Frames(1);
        Assert.True(animator.GetBool("Attack"));
        MovePlayer(-100, 100);
        Play.Frames(1);
        Assert.True(animator.GetBool("Search"));
        // The search outlasts 60 frames but ends in idle within 150, with the enemy near the
        // origin where the player was last seen.
        Play.Frames(60);
        Assert.False(animator.GetBool("Idle"));
        Play.Frames(90);
        Assert.True(animator.GetBool("Idle"));
        Assert.InRange((enemy.transform.position - Vector3.zero).magnitude, 0, 6);
        Assert.False(Player.dead);
    }

    [Fact]
    public void ChamberTitleSlidesInThenIsGone()
    {
        Play.Load("Main");
        // The "]" acts as a line break, as the glyph layout in TitleTests shows.
        Play.Frames(1);
        Assert.Equal(new[] { "Chamber 1:]DENIAL" }, Program.ShownTexts());
        Assert.InRange(Graphics.drawn[0].rect.y, 36, 100);
        Play.Frames(180);
        Assert.Null(GameObject.Find("Chamber 1 Title"));
    }

    [Fact]
    public void ExitLoadsTheEnd()
    {
        Play.Load("Main");
        MovePlayer(150, 0);
        Play.Frames(1);
        Assert.Equal("TheEnd", Play.Scene);
    }
}
