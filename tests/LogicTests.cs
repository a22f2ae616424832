/*
 * Builds small scenes around each logic component, drives them with PlayerLoop steps and fired
 * signals, and checks the outputs a Recorder collects along with sprites, sounds, colliders,
 * materials and draw calls. Zone, Visitor and Pass stage the trigger tests: a trigger circle of
 * radius 5 at the origin, a visitor of radius 1 parked at x 100, and a pass that steps once with
 * the visitor at the origin and once back out. Signal wires a shared Source object to one target
 * input and fires it.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Logic;
using Playblack.Csp;
using UnityEngine;
using Xunit;

public class LogicTests
{
    static GameObject Zone<T>(string triggerTag, string secondTriggerTag, bool triggerOnce) where T : FuncTrigger, new()
    {
        Play.Load("Empty");
        var zone = Scenes.Make("Zone", 0, 0);
        // Neither zone nor visitor gets a Rigidbody2D; the stub's physics reports any two
        // overlapping enabled colliders, so these static circles still enter and exit.
        Scenes.Collider(zone, 5, true);
        zone.AddComponent<T>().With("triggerTag", triggerTag).With("secondTriggerTag", secondTriggerTag).With("triggerOnce", triggerOnce);
        return zone;
    }

    static GameObject Visitor(string tag)
    {
        var visitor = Scenes.Make(tag, 100, 0, null, tag);
        Scenes.Collider(visitor, 1, false);
        return visitor;
    }

    /// <summary>
    /// At the origin the distance 0 is under 5 + 1, so the first step starts the contact; at x 100
    /// the distance exceeds 6 and the second step ends it.
    /// </summary>
    static void Pass(GameObject visitor)
    {
        visitor.transform.position = Vector3.zero;
        PlayerLoop.Step();
        visitor.transform.position = new Vector3(100, 0, 0);
        PlayerLoop.Step();
    }

    /// <summary>Fires a source's output that a link hands on to the target's input.</summary>
    static void Signal(GameObject target, string input, string parameter = null)
    {
        // After a scene load the old Source is gone and a fresh one is made, so within one scene
        // every call shares a single source.
        var source = GameObject.Find("Source") ?? new GameObject("Source");
        var signals = source.GetComponent<SignalProcessor>() ?? source.AddComponent<SignalProcessor>();
        // Clearing first leaves exactly one link, so targets of earlier calls receive nothing from
        // this one.
        signals.links.Clear();
        signals.links.Add(new SignalLink { output = "Out", target = target, input = input, parameter = parameter });
        signals.Fire("Out");
    }

    [Fact]
    public void TriggerFiresEnterAndExitForItsTagsAndFollowsItsInputs()
    {
        var zone = Zone<FuncTrigger>("Player", "Crate", false);
        var recorder = Recorder.Wire(zone, "OnTriggerEnter", "OnTriggerExit");
        // One frame first runs Start on the zone's behaviours before any visitor exists.
        PlayerLoop.Step();
        Pass(Visitor("Player"));
        Pass(Visitor("Crate"));
        Pass(Visitor("Enemy"));
        // Player and Crate each give an enter and an exit, while Enemy matches neither tag and
        // adds nothing.
        Assert.Equal(new[] { "OnTriggerEnter", "OnTriggerExit", "OnTriggerEnter", "OnTriggerExit" }, recorder.outputs);
        Signal(zone, "DisableTrigger");
        Pass(GameObject.Find("Player"));
        Signal(zone, "EnableTrigger");
        Pass(GameObject.Find("Player"));
        // The disabled pass adds nothing and the re-enabled one adds its enter and exit: four plus
        // two.
        Assert.Equal(6, recorder.outputs.Count);
    }

    /// <summary>
    /// Both tags empty let any visitor fire; once either tag is set, only a visitor carrying a set
    /// tag fires.
    /// </summary>
    [Theory]
    [InlineData("", "", "Enemy", true)]
    [InlineData("Player", "", "Enemy", false)]
    [InlineData("", "Crate", "Crate", true)]
    [InlineData("", "Crate", "Player", false)]
    public void TriggerTagFilters(string triggerTag, string secondTriggerTag, string visitorTag, bool fires)
    {
        var zone = Zone<FuncTrigger>(triggerTag, secondTriggerTag, false);
        var recorder = Recorder.Wire(zone, "OnTriggerEnter");
        PlayerLoop.Step();
        Pass(Visitor(visitorTag));
        Assert.Equal(fires, recorder.outputs.Any());
    }

    [Fact]
    public void TriggerOnceLatchesEnterAndExitApart()
    {
        var zone = Zone<FuncTrigger>("Player", null, true);
        var recorder = Recorder.Wire(zone, "OnTriggerEnter", "OnTriggerExit");
        PlayerLoop.Step();
        Pass(Visitor("Enemy"));
        Pass(Visitor("Player"));
        Pass(GameObject.Find("Player"));
        // The Enemy pass gives nothing, the first Player pass one enter and one exit, and the
        // second Player pass nothing more.
        Assert.Equal(new[] { "OnTriggerEnter", "OnTriggerExit" }, recorder.outputs);
    }

    [Fact]
    public void VisualTriggerLightsOnceWithTriggerOnce()
    {
        var zone = Zone<FuncTriggerVisual>("Player", null, true);
        var sprite = zone.AddComponent<SpriteRenderer>();
        var glow = zone.AddComponent<SpriteRenderer>();
        zone.GetComponent<FuncTriggerVisual>().With("handledSpriteRenderer", sprite).With("glowRepresentation", glow)
            .With("triggeredStateSprite", Scenes.Sprite("lit")).With("defaultStateSprite", Scenes.Sprite("dark"))
            .With("glowActiveSprite", Scenes.Sprite("glow on")).With("glowInactiveSprite", Scenes.Sprite("glow off"))
            .With("turnOnSound", Scenes.Clip("on")).With("turnOffSound", Scenes.Clip("off"));
        var recorder = Recorder.Wire(zone, "OnTriggerEnter");
        PlayerLoop.Step();
        var first = Visitor("Player");
        // At the origin the visitor lies inside the radius 5 zone, so this step is its enter.
        first.transform.position = Vector3.zero;
        PlayerLoop.Step();
        Assert.Equal(new[] { "lit", "glow on", "on" }, new[] { sprite.sprite.name, glow.sprite.name, zone.GetComponent<AudioSource>().clip.name });
        // Clearing the sprite and stopping the sound shows whether the next enter would set them
        // again.
        sprite.sprite = null;
        zone.GetComponent<AudioSource>().Stop();
        // This second Player makes a new pair with the zone while the first still overlaps, yet
        // the checks below expect no sprite, no sound and a single output.
        Visitor("Player").transform.position = Vector3.zero;
        PlayerLoop.Step();
        Assert.Null(sprite.sprite);
        Assert.False(zone.GetComponent<AudioSource>().isPlaying);
        Assert.Single(recorder.outputs);
    }

    [Fact]
    public void ButtonTogglesWithSpritesSoundAndOutputs()
    {
        Play.Load("Main");
        var button = GameObject.Find("Button");
        var recorder = Recorder.Wire(button, "OnInteractionTriggered", "OnTurnOn", "OnTurnOff");
        var interactable = button.GetComponent<FuncInteractableButton>();
        interactable.Interact(null);
        Assert.Equal(new[] { "button on", "glow on", "button on" },
            new[] { button.GetComponent<SpriteRenderer>().sprite.name, Play.Find<SpriteRenderer>("Button Glow").sprite.name, button.GetComponent<AudioSource>().clip.name });
        interactable.Interact(null);
        Assert.Equal("button off", button.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { "OnInteractionTriggered", "OnTurnOn", "OnInteractionTriggered", "OnTurnOff" }, recorder.outputs);
        // After two calls the button is off, and with onlyTurnOn set the third call is expected to
        // add no output at all.
        interactable.With("onlyTurnOn", true);
        interactable.Interact(null);
        Assert.Equal(4, recorder.outputs.Count);
    }

    [Fact]
    public void DoorOpensAndClosesOnItsInputs()
    {
        Play.Load("Main");
        var door = GameObject.Find("Door");
        var recorder = Recorder.Wire(door, "OnDoorOpen", "OnDoorClose");
        Signal(door, "OpenDoor");
        // The door is checked with no frame stepped, so Fire must hand the input on within the
        // call.
        Assert.Equal(new[] { "door open", "door open" }, new[] { door.GetComponent<SpriteRenderer>().sprite.name, door.GetComponent<AudioSource>().clip.name });
        Assert.False(door.GetComponent<Collider2D>().enabled);
        Signal(door, "CloseDoor");
        Assert.Equal(new[] { "door closed", "door close" }, new[] { door.GetComponent<SpriteRenderer>().sprite.name, door.GetComponent<AudioSource>().clip.name });
        Assert.True(door.GetComponent<Collider2D>().enabled);
        Assert.Equal(new[] { "OnDoorOpen", "OnDoorClose" }, recorder.outputs);
    }

    [Fact]
    public void CounterClampsAndFiresAtItsLimits()
    {
        Play.Load("Empty");
        var counter = new GameObject("Counter");
        counter.AddComponent<LogicCounter>().With("minNum", 0).With("maxNum", 2).With("initNum", 1);
        var recorder = Recorder.Wire(counter, "OnMaxReached", "OnMinReached");
        PlayerLoop.Step();
        // From 1 within 0..2: +1 gives 2 and OnMaxReached, +1 stays clamped at 2 and fires it
        // again, -1 gives 1, -1 gives 0 and OnMinReached, -1 stays at 0 and fires it again, and
        // the last +1 gives 1 with no output.
        foreach (var input in new[] { "PlusOne", "PlusOne", "MinusOne", "MinusOne", "MinusOne", "PlusOne" })
            Signal(counter, input);
        Assert.Equal(new[] { "OnMaxReached", "OnMaxReached", "OnMinReached", "OnMinReached" }, recorder.outputs);
    }

    [Fact]
    public void SpriteSwitcherPicksByIndexAndIgnoresBadInput()
    {
        Play.Load("Empty");
        var switcher = new GameObject("Switcher");
        var renderer = switcher.AddComponent<SpriteRenderer>();
        switcher.AddComponent<LogicSpriteSwitcher>().With("managedSpriteRenderer", renderer).With("availableSprites", new[] { Scenes.Sprite("a"), Scenes.Sprite("b") });
        // 'x' and '-1' are no usable index; the run must end on b without throwing.
        foreach (var input in new[] { "1", "x", "2", "-1" })
            Signal(switcher, "SwitchSprite", input);
        Assert.Equal("b", renderer.sprite.name);
    }

    [Fact]
    public void ChangeLevelLoadsTheNamedScene()
    {
        Play.Load("Empty");
        var changer = new GameObject("Changer");
        changer.AddComponent<FuncChangelevel>().With("levelNameToSwitch", "TheEnd");
        Signal(changer, "ChangeLevel");
        // LoadScene only records the name and the stub applies it at the end of a Step, so one
        // frame must run before the check.
        PlayerLoop.Step();
        Assert.Equal("TheEnd", Play.Scene);
    }

    [Fact]
    public void CrusherCrushesWhatMatchesIntoParticles()
    {
        Play.Load("Empty");
        var crusher = Scenes.Make("Crusher", 0, 0);
        Scenes.Collider(crusher, 5, false);
        crusher.AddComponent<FuncCrushing>().With("triggerTag", "Crate");
        var recorder = Recorder.Wire(crusher, "OnCrushing");
        var particles = new GameObject("Particles");
        particles.AddComponent<ParticleSystem>().duration = 0.5f;
        var crate = Scenes.Make("Crate", 20, 0, null, "Crate");
        // The velocity carries the crate toward the crusher in the step's physics, and since
        // neither collider is a trigger the pair gets collision messages.
        crate.AddComponent<Rigidbody2D>().velocity = new Vector2(-600, 0);
        Scenes.Collider(crate, 5, false);
        crate.AddComponent<CrushableWithParticles>().With("crushParticlesPrefab", particles.KeepAsAsset());
        PlayerLoop.Step();
        Assert.Equal(new[] { "OnCrushing" }, recorder.outputs);
        Assert.Null(GameObject.Find("Crate"));
        Assert.True(Play.Find<ParticleSystem>("Particles(Clone)").isPlaying);
        // At PlayerLoop.Step's default 1/60 s a frame, 0.5 s is 30 frames, so 31 frames run just
        // past the duration.
        Play.Frames(31);
        Assert.Null(GameObject.Find("Particles(Clone)"));
    }

    [Fact]
    public void ShroudSetsAndFadesItsIntensity()
    {
        Play.Load("Empty");
        var material = new Material(new Shader());
        var shroud = new GameObject("Shroud");
        shroud.AddComponent<FuncShroudControl>().With("sceneBufferMaterial", material).With("fadeDuration", 6f);
        Signal(shroud, "ChangeIntensity", "0.5");
        // 'dark' is no number, and the next check expects it to leave 0.5 in place.
        Signal(shroud, "ChangeIntensity", "dark");
        Assert.Equal(0.5f, material.GetFloat("_Intensity"));
        Signal(shroud, "ChangeIntensityOverTime", "5");
        Play.Frames(5);
        Assert.InRange(material.GetFloat("_Intensity"), 1, 4);
        Signal(shroud, "ChangeIntensityOverTime", "0");
        Play.Frames(60);
        Assert.Equal(0f, material.GetFloat("_Intensity"));
    }

    [Fact]
    public void SceneIsBlittedUnderTheFogAndDrawnFlippedAndCentred()
    {
        Play.Load("Empty");
        var renderer = new GameObject("Fog").AddComponent<ScreenBufferRenderer>();
        renderer.sceneBuffer = new RenderTexture(320, 240, 0);
        renderer.fogBuffer = new RenderTexture(320, 240, 0);
        renderer.overlayShader = new Shader();
        renderer.density = 0.7f;
        PlayerLoop.Step();
        // Step clears drawn before OnRenderObject, so index 0 is this frame's first draw.
        Assert.Same(renderer.sceneBuffer, Graphics.drawn[0].texture);
        Assert.NotSame(renderer.sceneBuffer, Graphics.drawn[0].target);
        Assert.Equal(0.7f, Graphics.drawn[0].material.GetFloat("_Intensity"));
        // Width 320 with height -240 flips the image vertically, and x -160 = -320/2 with y 120 =
        // 240/2 centres it on the origin.
        Assert.Equal(new Rect(-160, 120, 320, -240), Graphics.drawn[1].rect);
        Assert.Same(Graphics.drawn[0].target, Graphics.drawn[1].texture);
    }

    [Fact]
    public void EachEnableOfTheStepHelperPlaysAStep()
    {
        Play.Load("Empty");
        var helper = new GameObject("Steps");
        // The object stays inactive while the sources are assigned, so SetActive(true) is the one
        // enable, after which exactly one source must be playing.
        helper.SetActive(false);
        var steps = helper.AddComponent<WalkingAudioAnimationHelper>();
        steps.stepLeft = helper.AddComponent<AudioSource>();
        steps.stepRight = helper.AddComponent<AudioSource>();
        helper.SetActive(true);
        Assert.NotEqual(steps.stepLeft.isPlaying, steps.stepRight.isPlaying);
    }
}
