/*
 * Builds the example scene afresh in each test's constructor, after resetting the static mouse
 * state and seeding Random with 1, and gives helpers to run frames, list played clip names and
 * make bare tagged objects to touch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets the example's scene anew; no frame has run yet.</summary>
public abstract class SceneTest
{
    protected readonly ExampleScene s;
    protected const float Step = ExampleScene.Step;

    protected SceneTest()
    {
        Input.held = Input.released = false;
        UnityEngine.Random.InitState(1);
        s = ExampleScene.Build(ExampleScene.BuildMusic());
    }

    protected string[] Played() => s.music.generalAudioSource.played.Select(c => c.name).ToArray();

    protected static GameObject Contact(string tag) => ExampleScene.Thing(tag, tag, null, 0, 0, 0).AddComponent<Collider>().gameObject;

    protected static void Run(float seconds) => ExampleScene.Run(seconds);
}
