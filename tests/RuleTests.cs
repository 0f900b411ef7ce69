/*
 * Exercises game-wide rules through the shared GameTest harness. Each test loads a scene or starts
 * a level, sets public fields or calls public methods, advances frames with Scenes.Step, and then
 * asserts on fields, PlayerPrefs keys or component state. The areas covered are saving and
 * clearing progress, UI text in both languages, star awards, player state changes, the effect
 * pool, sound playback and a handful of small components.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void SaveLoadDefaultsOnFirstLaunchKeepsTheHighestLevelAndClearsForANewGame()
    {
        // A fresh MainMenu load stands for the first launch, where the expected defaults are
        // max_level 1, level 1 and music on.
        Load("MainMenu");
        var game = Scenes.game;
        Assert.Equal(1, game.max_level);
        Assert.Equal(1, game.level);
        Assert.True(Scenes.sound.MusicOn);

        // Saving level 5 and then level 2 shows that max_level keeps the highest value while
        // currentLevel follows the latest save.
        game.level = 5;
        SaveLoad.Save();
        game.level = 2;
        SaveLoad.Save();
        Assert.Equal(5, PlayerPrefs.GetInt("max_level"));
        Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));

        // After SaveLevel and ClearForNewGame, level 11's stars are expected to read back as 0
        // while level 12 keeps its 3. Both progress keys must also be gone, with game.level reset
        // to 0.
        SaveLoad.SavePercentOfLevel(11, 3);
        SaveLoad.SavePercentOfLevel(12, 3);
        SaveLoad.SaveLevel();
        SaveLoad.ClearForNewGame();
        Assert.Equal(new[] { 0, 3 }, new[] { 11, 12 }.Select(SaveLoad.LoadPercentOfLevel));
        Assert.False(PlayerPrefs.HasKey("currentLevel") || PlayerPrefs.HasKey("max_level"));
        Assert.Equal(0, game.level);
        SaveLoad.DeleLevel();
        Assert.False(PlayerPrefs.HasKey("level2"));

        // Music off is saved and then switched back on in memory. Load must restore the saved off
        // state and also leave the music source stopped, not just the flag.
        Scenes.sound.MusicOn = false;
        SaveLoad.Save();
        Scenes.sound.MusicOn = true;
        SaveLoad.Load();
        Assert.False(Scenes.sound.MusicOn || Scenes.sound.musicSource.isPlaying);
    }

    /// <summary>
    /// Runs once for each value stored under engLanguage, 0 and 1, across the menu scenes and level
    /// scene 1.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void EveryTaggedTextOfEverySceneHasItsString(int language)
    {
        PlayerPrefs.SetInt("engLanguage", language);
        foreach (var scene in new[] { "MainMenu", "help", "story", "levels", "loading", "mission", "endscene", "1" })
        {
            Load(scene);
            // Fails if any UI-tagged object's child Text is still empty after its scene loads.
            Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("UI"), go => go.GetComponentInChildren<Text>().text == "");
        }
        // The pause menu's music label is checked last: the Russian string for 0 and the English
        // one for 1.
        Assert.Equal(language == 0 ? "Музыка: ON" : "Music: ON", Scenes.pause.btn_music.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void StarsAreGivenFromAThirdOfTheCoins()
    {
        PlayLevel();
        var level = Scenes.level;
        // With 30 coins in the scene, a third is 10. Scores 9, 10, 20, 29 and 30 must give 0, 1,
        // 2, 2 and 3 stars, so each star needs a full third and the boundaries are inclusive.
        foreach (var (score, stars) in new[] { (9, 0), (10, 1), (20, 2), (29, 2), (30, 3) })
        {
            // The state is put back to playing each round so that the won transition fires again,
            // and the stars saved for level 1 are read back.
            level.currentLevelState = SceneController.levelState.levelIsPlaying;
            level.score = score;
            level.totalItemsInScene = 30;
            level.OnStateChange(SceneController.levelState.levelWon);
            Assert.Equal(stars, SaveLoad.LoadPercentOfLevel(1));
        }
    }

    [Fact]
    public void PlayerIdlesOnlyOnTheGroundAttackHoldsInputAndDeathIsFinal()
    {
        var player = PlayLevel();
        // Lifting the player 5 units and stepping 10 frames leaves him in the air, where a request
        // for idle must keep him falling.
        player.transform.position = new Vector3(0, 5, 0);
        Scenes.Step(10);
        Assert.Equal(MyPlayerController.CharacterStates.falling, player.currentState);
        player.OnStateChange(MyPlayerController.CharacterStates.idle);
        Assert.Equal(MyPlayerController.CharacterStates.falling, player.currentState);
        Scenes.Step(60);

        // While he attacks, SetVelocityX is expected to be ignored, so horizontal velocity stays
        // at 0.
        Scenes.controls.Attack();
        player.SetVelocityX(1);
        Assert.Equal(0, player._movementSettings._velocity.x);

        // The first 3 damage is expected to be fatal. The later idle request and the extra damage
        // must neither revive him nor play playerHit again, so that sound is counted exactly once.
        player.TakeDamage(3);
        player.OnStateChange(MyPlayerController.CharacterStates.idle);
        player.TakeDamage(1);
        Assert.Equal(MyPlayerController.CharacterStates.death, player.currentState);
        Assert.Equal(1, player._charSoundManager.CharacterSource.played.Count(c => c == Scenes.resources.playerHit));
    }

    [Fact]
    public void PoolHandsOutFreeItemsOnlyAndTakesThemBackAfterPlaying()
    {
        PlayLevel();
        var pool = Scenes.level.EffectPool;
        // Taking three jump effects empties the pool, so a fourth request returns null.
        var items = Enumerable.Range(0, 3).Select(i => pool.GetJumpEffect()).ToList();
        Assert.Null(pool.GetJumpEffect());
        // Playing item 1 and waiting 26 frames hands it back to the pool, and it is the one given
        // out next.
        items[1].PlayEffect();
        Scenes.Step(26);
        Assert.Same(items[1], pool.GetJumpEffect());
        var walk = pool.GetWalkEffect();
        // A walk effect played for 0.1 must be neither busy nor playing after 6 frames.
        walk.PlayEffect(0.1f);
        Scenes.Step(6);
        Assert.False(walk.busy || walk.effect.isPlaying);
    }

    [Fact]
    public void SoundsPlayAsEffectsOneShotsCharacterSoundsAndLoopsAndMusicFollowsTheScene()
    {
        Load("MainMenu");
        AudioClip shot = new AudioClip("shot"), step = new AudioClip("step"), loop = new AudioClip("loop");
        // PlaySingle makes shot the effects clip and plays it. PlayOneShot leaves the clip as
        // shot, and both clips appear in order in the played log.
        Scenes.sound.PlaySingle(shot);
        Scenes.sound.PlayOneShot(step);
        Assert.True(Scenes.sound.efxSource.isPlaying && Scenes.sound.efxSource.clip == shot);
        Assert.Equal(new[] { shot, step }, Scenes.sound.efxSource.played.TakeLast(2));

        var voice = Make<AudioSource>().gameObject.AddComponent<CharacterSoundManager>();
        voice.PlayLoop(loop);
        // A second PlayLoop on the looping source is expected to keep the first clip. PlaySingle
        // then turns looping off and applies the given volume.
        voice.PlayLoop(shot, 0.5f);
        Assert.True(voice.CharacterSource.loop && voice.CharacterSource.clip == loop);
        voice.PlaySingle(step, 0.5f);
        Assert.False(voice.CharacterSource.loop);
        Assert.Equal(0.5f, voice.CharacterSource.volume);
        voice.Stop();
        Assert.False(voice.CharacterSource.isPlaying);

        // Loading level scene 1 must switch the music to music_1 and start it.
        Load("1");
        Assert.Same(Scenes.resources.music_1, Scenes.sound.musicSource.clip);
        Assert.True(Scenes.sound.musicSource.isPlaying);
    }

    [Fact]
    public void SmallPartsCountFramesFillTheBarLabelButtonsDrawTheNetAndKeepTimers()
    {
        PlayLevel();
        Make<fps>();
        var bar = Make<UIController>();
        bar.healthUI = Make<Image>();
        // Health 2 of 3 must fill the bar to 2/3, compared to 4 decimals.
        Scenes.player.health = 2;
        bar.UpdateUI();
        Assert.Equal(2f / 3, bar.healthUI.fillAmount, 4);

        var button = Make<MyButton>();
        button.text = Make<Text>();
        button.Pressed();
        Assert.Equal("Нажата", button.text.text);
        button.isNotPressed();
        Assert.Equal("Не Нажата", button.text.text);

        var line = Make<LineRenderer>();
        var net = line.gameObject.AddComponent<DrawNet>();
        net.start_position = Scenes.player.transform;
        // The net runs from the player's transform to an end point placed at (4, 9).
        net.end_position = Make<SpriteRenderer>("Untagged", 4, 9).transform;
        Scenes.Step(3);
        // The fps label is expected in the form 16.7 ms (60 fps), with one decimal for ms and a
        // whole number of fps.
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.lastLabel);
        Assert.Equal(new[] { Scenes.player.transform.position, new Vector3(4, 9, 0) }, line.positions);
        Assert.Equal("spider", line.sortingLayerName);

        var animator = Make<Animator>();
        int id = Animator.StringToHash("time");
        // ResetTime sets the float to 2, and one call to each subtraction is expected to remove
        // 0.04 in total, leaving 1.96.
        animator.ResetTime(id, 2f);
        animator.SubtractTime(id);
        animator.SubtractFixedTime(id);
        Assert.Equal(1.96f, animator.GetFloat(id), 4);
        animator.ResetTime(id, 1f, 1f);
        Assert.Equal(1f, animator.GetFloat(id));
    }
}
