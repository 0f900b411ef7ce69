using AppodealAds.Unity.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared world, with the example's scene builder as the host, so the game
/// is joined as a scene load joins it.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Clear();
        AndroidAppodealClient.Clear();
        Scenes.Install();
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Scenes.Step();
    }

    /// <summary>Level 1 on medium, with the player standing at x.</summary>
    protected static MyPlayerController PlayLevel(float x = 0)
    {
        Load("MainMenu");
        Scenes.game.currentLevelOfDDifficult = GameManager.LevelsOfDifficulty.medium;
        Load("1");
        Scenes.player.transform.position = new Vector3(x, 0.5f, 0);
        Scenes.Step();
        return Scenes.player;
    }

    protected static string Scene() { return SceneManager.GetActiveScene().name; }

    /// <summary>A bare object for a part that no scene of the example holds, active once built.</summary>
    protected static T Make<T>(string tag = "Untagged", float x = 0, float y = 0) where T : Component
    {
        var go = new GameObject(typeof(T).Name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }
}
