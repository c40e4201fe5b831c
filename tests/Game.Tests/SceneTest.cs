using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, as Unity's is, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs, a fresh scene and a signed-out player.</summary>
public abstract class SceneTest
{
    /// <summary>A leaderboard of this test's own: the service keeps its boards for the process.</summary>
    protected readonly string board = "board " + System.Guid.NewGuid();

    protected SceneTest()
    {
        Host.Reset();
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.Instance.offline = false;
        PlayGamesPlatform.Instance.shownLeaderboard = null;
    }

    /// <summary>An inactive object, as a loading scene holds it while its fields are set.</summary>
    protected static GameObject Make(string name, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// T on an inactive object, with its empty object, text, transform, camera, wheel and sound
    /// fields filled as the inspector would; the test activates it once its other fields are set.
    /// </summary>
    protected static T Build<T>(string name = "obj", string tag = "Untagged") where T : Component
    {
        return Fill(Make(name, tag).AddComponent<T>());
    }

    protected static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.GetValue(c) != null)
            {
                continue;
            }
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(c, new GameObject(f.Name));
            }
            else if (f.FieldType == typeof(Transform))
            {
                f.SetValue(c, new GameObject(f.Name).transform);
            }
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Camera) || f.FieldType == typeof(WheelCollider) || f.FieldType == typeof(AudioSource))
            {
                f.SetValue(c, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(new GameObject(f.Name), null));
            }
        }
        return c;
    }

    /// <summary>T built and activated, after its first frame.</summary>
    protected static T Started<T>() where T : Component
    {
        T c = Build<T>();
        Activate(c);
        Run(0.25f);
        return c;
    }

    protected static void Activate(params Component[] components)
    {
        foreach (Component c in components)
        {
            c.gameObject.SetActive(true);
        }
    }

    protected static Text NewText(string name = "text")
    {
        return new GameObject(name).AddComponent<Text>();
    }

    protected static void SignIn()
    {
        PlayGamesPlatform.Instance.localUser.Authenticate(ok => { });
        Run(0.25f);
    }

    /// <summary>The player's score on a board, as the service answers it; -1 when there is none.</summary>
    protected static long PlayerScore(string board)
    {
        long score = -1;
        PlayGamesPlatform.Instance.LoadScores(board, GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered, 1,
            GooglePlayGames.BasicApi.LeaderboardCollection.Public, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
            data => score = data.Valid ? data.PlayerScore.value : -1);
        Run(0.25f);
        return score;
    }

    protected static void Run(float seconds, float step = 0.25f)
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
