/*
 * Runs one message node through a SequenceExecutor in an empty scene with a camera and a
 * MessageRenderer, stepping frames to check the text written so far and the executor's status. A
 * blocking message stays RUNNING while it is written and succeeds one frame after it is complete;
 * a non-blocking one succeeds within its first frame.
 */
using Assets.Scripts.Dialogues;
using Playblack.BehaviourTree.Execution.Core;
using Playblack.Sequencer;
using UnityEngine;
using Xunit;

public class DialogueTests
{
    static SequenceExecutor Dialogue(string blocking)
    {
        Play.Load("Empty");
        Scenes.Make("Game Camera", 10, 20).AddComponent<Camera>();
        var display = new GameObject("Messages");
        Scenes.AddText(display);
        display.AddComponent<MessageRenderer>();
        var model = new MessageModel();
        model.values["Speaker"] = "Eve";
        model.values["Message"] = "Hello";
        model.values["Write Speed"] = "30";
        model.values["Is Blocking"] = blocking;
        var executor = new GameObject("Tree").AddComponent<SequenceExecutor>();
        executor.rootModel = model;
        return executor;
    }

    [Fact]
    public void BlockingMessageIsWrittenOutThenSucceeds()
    {
        var executor = Dialogue("True");
        Play.Frames(5);
        Assert.Equal(new[] { "Eve:]He" }, Program.ShownTexts());
        Assert.Equal(TaskStatus.RUNNING, executor.status);
        // Eleven frames in all bring the full five letters, and success needs one frame more.
        Play.Frames(6);
        Assert.Equal(new[] { "Eve:]Hello" }, Program.ShownTexts());
        Assert.Equal((-142f, -64f), (Graphics.drawn[32].rect.x, Graphics.drawn[32].rect.y));
        Play.Frames(1);
        Assert.Equal(TaskStatus.SUCCEEDED, executor.status);
    }

    [Fact]
    public void NonBlockingMessageSucceedsAtOnce()
    {
        var executor = Dialogue("False");
        Play.Frames(1);
        Assert.Equal(TaskStatus.SUCCEEDED, executor.status);
    }
}
