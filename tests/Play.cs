using System.Collections.Generic;
using Playblack.Csp;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the host's scenes frame by frame, as the host program does.</summary>
static class Play
{
    /// <summary>Loads the scene and runs its Start calls, in frames that take no time.</summary>
    public static void Load(string scene)
    {
        Scenes.Register();
        SceneManager.AddScene("Empty", () => { });
        Input.mousePosition = new Vector3(160, 120, 0);
        Program.Hold(new string[0]);
        SceneManager.LoadScene(scene);
        PlayerLoop.Step(0);
        PlayerLoop.Step(0);
    }

    public static void Frames(int count, params string[] held)
    {
        Program.Hold(held);
        for (int i = 0; i < count; i++)
            PlayerLoop.Step();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Scene => SceneManager.GetActiveScene().name;
}

/// <summary>Records the outputs wired to its input, in order.</summary>
class Recorder : MonoBehaviour
{
    public readonly List<string> outputs = new List<string>();

    [InputFunc("Record", WithParameter = true)]
    public void Record(string output) => outputs.Add(output);

    public static Recorder Wire(GameObject source, params string[] outputs)
    {
        var recorder = new GameObject("Recorder").AddComponent<Recorder>();
        var signals = source.GetComponent<SignalProcessor>() ?? source.AddComponent<SignalProcessor>();
        foreach (var output in outputs)
            signals.links.Add(new SignalLink { output = output, target = recorder.gameObject, input = "Record", parameter = output });
        return recorder;
    }
}
