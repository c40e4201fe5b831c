using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs, a fresh scene and a signed-out player.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.Instance.offline = false;
    }

    /// <summary>An inactive object, as a loading scene holds it while its fields are set.</summary>
    protected static GameObject Make(string name, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.SetActive(false);
        return go;
    }

    protected static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    protected static Text NewText(string name = "text")
    {
        return new GameObject(name).AddComponent<Text>();
    }

    protected static GameObject On(string name = "ui")
    {
        return new GameObject(name);
    }

    protected static void Run(float seconds, float step = 0.1f)
    {
        for (int i = 0; i < System.Math.Round(seconds / step); i++)
        {
            Host.RunFrame(step);
        }
    }

    /// <summary>The car enters, or stays in, a trigger with that tag, as the physics would report it.</summary>
    protected static void Touch(Component car, string message, string tag)
    {
        GameObject gate = new GameObject(tag);
        gate.tag = tag;
        car.gameObject.SendMessage(message, gate.AddComponent<Collider>());
        Object.Destroy(gate);
    }
}
