/*
 * Runs one scripted play-through: Main calls Engine.Clear, installs the scene builder, loads the
 * main menu, then alternates a player action with Scenes.Step frames and a Say line that reports
 * the result. Actions call the game's handlers directly, such as menu presses, control calls and
 * setting player.Fire, and reach objects through the static fields that Scenes fills as each scene
 * is built. Each Say line names the active scene and adds the clips played since the previous
 * line, so the output is a log of one run from the main menu through a level to the level select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the game on the engine stand-in. It loads scenes, runs frames, presses the
/// buttons a player presses by calling the handlers they are wired to, and prints what the game did.
/// </summary>
static class Program
{
    /// <summary>
    /// How many entries of each source's played list Sounds has already reported; a source met for
    /// the first time counts from zero through TryGetValue's default.
    /// </summary>
    static readonly Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();

    static void Main()
    {
        Engine.Clear();
        // Install must come before the first LoadScene, since scene objects are built only by the
        // sceneLoaded handler it adds.
        Scenes.Install();
        SceneManager.LoadScene("MainMenu");
        // The frame run after a load or an action lets the game's per-frame code act on it before
        // Say reads the state.
        Scenes.Step();
        Say("first start", "texts: " + Texts() + "; music " + Scenes.sound.musicSource.clip.name + (Scenes.sound.musicSource.isPlaying ? " playing" : " stopped"));

        Scenes.menu.SwitchLanguage();
        Scenes.Step();
        Say("switch language", "saved engLanguage=" + PlayerPrefs.GetInt("engLanguage") + ", logo " + Scenes.menu.mainLogo.sprite.name + ", texts: " + Texts());

        Scenes.menu.PressNewGame("story");
        Say("new game", "progress exists, so the question shows: " + Scenes.menu.newGameQuestion.enabled);
        Scenes.menu.PressYesNewGame("story");
        Say("yes", "difficulty shown=" + Scenes.menu.levelOfDifficultyCanvas.enabled + " (" + Scenes.menu.textOfCurrentLevelDifficult.text + ")");
        Scenes.menu.SetLevelOfDifficulty(1);
        Scenes.Step();
        Say("difficulty medium", "story: " + Texts().Substring(0, 60) + "...");

        Scenes.levels.StartLevel(1);
        Scenes.Step();
        Say("go", Texts());
        Scenes.Step(50);
        var player = Scenes.player;
        Say("level start", "hearts shown " + Hearts() + ", health " + player.health + ", enemy speed " + Scenes.resources.enemySpeed);

        Scenes.controls.Jump();
        Scenes.Step(15);
        Say("jump", "state " + player.currentState + ", y " + player.transform.position.y.ToString("F2"));
        Scenes.controls.Jump();
        Scenes.Step(10);
        Say("double jump", "state " + player.currentState + ", jumps " + player.jumpCount);
        Scenes.Step(75);
        Say("landed", "state " + player.currentState + ", y " + player.transform.position.y.ToString("F2") + ", jumps " + player.jumpCount);

        Scenes.controls.MoveForward();
        Scenes.Step(50);
        Scenes.controls.NoMove();
        Scenes.Step(2);
        Say("walk forward 1 s", "x " + player.transform.position.x.ToString("F2") + ", facing right " + player._movementSettings.facingRight + ", score " + Scenes.level.Score);

        player.Fire = true;
        // Fire is held for at most 200 frames and released as soon as the enemy reports death, so
        // the run goes on even if the enemy survives.
        for (int i = 0; i < 200 && !Scenes.enemy.IsDead(); i++) Scenes.Step();
        player.Fire = false;
        Scenes.Step(10);
        Say("shoot", "enemy " + Scenes.enemy._currentState + " (health " + Scenes.enemy.Health + "), ammo " + Scenes.player.GetComponent<WeaponHandler>().currentWeapon.ClipAmmo + ", player health " + player.health + ", hearts shown " + Hearts());

        Scenes.controls.MoveForward();
        // Walking is capped at 300 frames and stops early once the level reaches levelWon.
        for (int i = 0; i < 300 && Scenes.level.currentLevelState != SceneController.levelState.levelWon; i++) Scenes.Step();
        Scenes.controls.NoMove();
        // The stub ad client appends every shown ad type to its list, so this counts the bottom
        // banner requests made so far.
        Say("win area", "state " + Scenes.level.currentLevelState + ", score " + Scenes.level.Score + " of " + Scenes.level.totalItemsInScene + ", banners shown " + AndroidAppodealClient.shown.Count(t => t == AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM));
        Scenes.Step(400);
        Say("win screen", Scenes.winCanvas.finalScore.text + ", stars lit " + Scenes.winCanvas.coins.Count(c => c.color == Scenes.winCanvas.color_on) + ", saved stars " + SaveLoad.LoadPercentOfLevel(1) + ", max_level " + PlayerPrefs.GetInt("max_level"));

        Scenes.winButtons.setExit();
        Scenes.Step();
        Say("level select", "open: " + string.Join(" ", Scenes.levels.levelButtons.Where(b => b.levelIsOpened).Select(b => b.level)) + "; level 1 stars " + Scenes.levels.levelButtons[0].images.Count(i => i.color == Scenes.levels.enableColor) + ", interstitials shown " + AndroidAppodealClient.shown.Count(t => t == AppodealAds.Unity.Api.Appodeal.INTERSTITIAL));
    }

    /// <summary>
    /// Lines read as "[scene] step: what", with "; sounds: ..." added only when a clip was played
    /// since the previous Say.
    /// </summary>
    static void Say(string step, string what)
    {
        Console.WriteLine("[" + SceneManager.GetActiveScene().name + "] " + step + ": " + what + Sounds());
    }

    static string Texts()
    {
        // Labels carry their Text themselves and buttons on a child; GetComponentInChildren also
        // checks the object itself, so both kinds are read from each UI-tagged object.
        return string.Join(" | ", GameObject.FindGameObjectsWithTag("UI").Select(go => go.GetComponentInChildren<Text>().text));
    }

    static int Hearts()
    {
        // A heart counts only when its object is active and its sprite is not heart_off, so hidden
        // hearts and emptied hearts are both left out.
        return Scenes.level.heathController.healths.Count(h => h.gameObject.activeSelf && h.sprite != Scenes.level.heathController.heart_off);
    }

    // The clips played since the last line.
    static string Sounds()
    {
        var clips = new List<string>();
        foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            heard.TryGetValue(source, out int seen);
            // Only entries past the reported count are taken; a null clip is printed as "-".
            clips.AddRange(source.played.Skip(seen).Select(c => c ? c.name : "-"));
            // A source that is not found on a later call keeps its old count in heard.
            heard[source] = source.played.Count;
        }
        // Repeats are grouped by name in order of first appearance: clips shot, shot, step give
        // "shot x2, step".
        var counted = clips.GroupBy(c => c).Select(g => g.Count() == 1 ? g.Key : g.Key + " x" + g.Count());
        return clips.Count == 0 ? "" : "; sounds: " + string.Join(", ", counted);
    }
}
