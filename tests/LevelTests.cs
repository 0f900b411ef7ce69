/*
 * Level scene tests drive the game the way a player would and then check its state. Each test
 * starts from PlayLevel in GameTest, which loads the main menu, picks medium difficulty, loads
 * scene "1" and steps once with the player placed at the given x. The tests then press the touch,
 * pause and weapon controls held by Scenes and advance the world with Scenes.Step. A scene change
 * requested by a button is only checked after a step, the same way Load steps after LoadScene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Counts the heart objects whose own active flag is set. activeSelf ignores the parents'
    /// state, so a hidden heart counts as lost even when its whole bar is visible.
    /// </summary>
    static int Hearts() { return Scenes.level.heathController.healths.Count(h => h.gameObject.activeSelf); }

    [Fact]
    public void PauseMenuPausesContinuesReplaysExitsAndSavesMusic()
    {
        PlayLevel();
        var pause = Scenes.pause;
        Assert.False(pause.popUpMenu.enabled);
        // The pause stops time completely (timeScale 0) and shows the pop-up. setContinue must
        // bring timeScale back to exactly 1.
        pause.setPause();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.popUpMenu.enabled);
        Assert.Equal("Музыка: ON", pause.btn_music.GetComponentInChildren<Text>().text);
        // The music button is a toggle: one press flips the label from ON to OFF, stores 0 under
        // "MusicOn" and stops the music source.
        pause.MusicOn();
        Assert.Equal("Музыка: OFF", pause.btn_music.GetComponentInChildren<Text>().text);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
        Assert.False(Scenes.sound.musicSource.isPlaying);
        pause.setContinue();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.popUpMenu.enabled);
        pause.setReplay();
        Scenes.Step();
        Assert.Equal("1", Scene());
        // The replay rebuilt the level, so the pause controller is read from Scenes again instead
        // of reusing the local one.
        Scenes.pause.setExit();
        Scenes.Step();
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void WinAndLoseButtonsExitReplayAndGoOnToTheEndScene()
    {
        PlayLevel();
        // The lose screen's replay goes through the "loading" scene, while the win screen's exit
        // goes to "levels".
        Scenes.looseButtons.setReplay();
        Scenes.Step();
        Assert.Equal("loading", Scene());
        Scenes.winButtons.setExit();
        Scenes.Step();
        Assert.Equal("levels", Scene());
        // The controller is made with new and has no GameObject, so only its level logic runs.
        // From level 7, setNextLevel gives 8 and "loading". A second call from 8 ends at
        // "endscene", so the test expects level 8 to be treated as the last one.
        var buttons = new CanvasMenuController();
        Scenes.game.level = 7;
        buttons.setNextLevel();
        Scenes.Step();
        Assert.Equal(8, Scenes.game.level);
        Assert.Equal("loading", Scene());
        buttons.setNextLevel();
        Scenes.Step();
        Assert.Equal("endscene", Scene());
    }

    [Fact]
    public void LevelStartCopiesTheDifficultyAndShowsOneHeartPerHealth()
    {
        var player = PlayLevel();
        // Medium difficulty gives an enemy speed of 1.5, which is also copied into the enemy's own
        // movement settings. The player starts with 3 health, three visible hearts, and the reload
        // sound already played.
        Assert.Equal(1.5f, Scenes.resources.enemySpeed);
        Assert.Equal(3, player.health);
        Assert.Equal(3, Hearts());
        Assert.Contains(Scenes.resources.reload, Scenes.sound.efxSource.played);
        Assert.Equal(1.5f, Scenes.enemy._movementSettings.speedX);
    }

    [Fact]
    public void TouchButtonsWalkFaceAndLeaveAWalkTrail()
    {
        var player = PlayLevel();
        // Holding forward for 25 frames from x 0 should leave the player walking, facing right
        // with its x scale flipped to -1, and between 2.3 and 2.5 units along. A walk effect from
        // the pool should be busy and playing.
        Scenes.controls.MoveForward();
        Scenes.Step(25);
        Assert.Equal(MyPlayerController.CharacterStates.walk, player.currentState);
        Assert.True(player._movementSettings.facingRight);
        Assert.Equal(-1f, player.transform.localScale.x);
        Assert.InRange(player.transform.position.x, 2.3f, 2.5f);
        Assert.Contains(Scenes.level.EffectPool.walkEffects, e => e.busy && e.effect.isPlaying);

        // Two frames are allowed for the stop to take hold. The next ten frames must then leave x
        // unchanged, with the player idle.
        Scenes.controls.NoMove();
        Scenes.Step(2);
        float x = player.transform.position.x;
        Scenes.Step(10);
        Assert.Equal(MyPlayerController.CharacterStates.idle, player.currentState);
        Assert.Equal(x, player.transform.position.x);
    }

    [Fact]
    public void ReleasedInTheAirThePlayerDriftsInsteadOfStopping()
    {
        var player = PlayLevel();
        // At y 5 the player is in the air. One frame of forward movement and then a release should
        // keep a horizontal velocity of 0.93 (to three decimals) instead of dropping it to zero.
        player.transform.position = new Vector3(0, 5, 0);
        Scenes.controls.MoveForward();
        Scenes.Step();
        Scenes.controls.NoMove();
        Scenes.Step();
        Assert.Equal(0.93f, player._movementSettings._velocity.x, 3);
    }

    [Fact]
    public void JumpDoubleJumpFallAndLand()
    {
        var player = PlayLevel();
        var voice = player._charSoundManager.CharacterSource;
        // A jump takes effect on the press itself, before any frame is stepped: the state, the
        // voice clip and a busy jump effect are checked at once.
        Scenes.controls.Jump();
        Assert.Equal(MyPlayerController.CharacterStates.jump, player.currentState);
        Assert.Same(Scenes.resources.playerJump, voice.clip);
        Assert.Contains(Scenes.level.EffectPool.jumpEffects, e => e.busy);
        Scenes.Step(5);
        // After the first jump, two more presses leave jumpCount at 2, so the third press is
        // refused. The long jump sound plays exactly once.
        Scenes.controls.Jump();
        Scenes.controls.Jump();
        Assert.Equal(2, player.jumpCount);
        Assert.Equal(1, voice.played.Count(c => c == Scenes.resources.playerJumpLong));
        // Forty frames later the player is falling. Sixty more bring it back to idle with
        // jumpCount reset, landing at y 0.5, the height PlayLevel stood it at.
        Scenes.Step(40);
        Assert.Equal(MyPlayerController.CharacterStates.falling, player.currentState);
        Scenes.Step(60);
        Assert.Equal(MyPlayerController.CharacterStates.idle, player.currentState);
        Assert.Equal(0, player.jumpCount);
        Assert.Equal(0.5f, player.transform.position.y, 3);
    }

    [Fact]
    public void ThePlayersBulletsHurtTheEnemyAndItsBulletsHurtThePlayer()
    {
        // The player starts at x 7 and steps forward once so that it faces the enemy. The loops
        // are capped at 100 and 200 frames so that a miss fails an assertion instead of hanging.
        // One hit takes the enemy from 100 to 65.
        var player = PlayLevel(7);
        Scenes.controls.MoveForward();
        Scenes.Step();
        Scenes.controls.NoMove();
        player.Fire = true;
        for (int i = 0; i < 100 && Scenes.enemy.Health == 100; i++) Scenes.Step();
        player.Fire = false;
        Assert.Equal(65, Scenes.enemy.Health);
        Assert.Contains(Object.FindObjectsOfType<projectileController>(), b => b.currentShooter == projectileController.shooter.player);
        for (int i = 0; i < 100 && player.health == 3; i++) Scenes.Step();
        Assert.Equal(2, player.health);

        // Standing 1.2 units to the enemy's left, the player must lose one more health point
        // within 200 frames.
        player.transform.position = Scenes.enemy.transform.position - new Vector3(1.2f, 0, 0);
        for (int i = 0; i < 200 && player.health == 2; i++) Scenes.Step();
        Assert.Equal(1, player.health);
    }

    [Fact]
    public void ChangingWeaponCyclesTheListAndReloadingFillsTheClip()
    {
        PlayLevel();
        var handler = Scenes.player.GetComponent<WeaponHandler>();
        // weaponList holds the rifle first and the pistol second. ChangeWeapon moves to the next
        // entry, hides the previous weapon and sets isChangingWeapon. The second call wraps back
        // to the rifle, whose animator weapon type is 1.
        Weapon rifle = handler.weaponList[0], pistol = handler.weaponList[1];
        handler.ChangeWeapon();
        Assert.Same(pistol, handler.currentWeapon);
        Assert.False(rifle.gameObject.activeSelf);
        Assert.True(handler.isChangingWeapon);
        handler.ChangeWeapon();
        Assert.Same(rifle, handler.currentWeapon);
        Assert.Equal(1, handler._anim.GetInteger(handler.weaponTypeID));
        Scenes.Step(26);
        Assert.False(handler.isChangingWeapon);

        // After a reload from 12 rounds the handler is still reloading at frame 49, and by frame
        // 51 the clip is at MaxAmmo. The test therefore places the end of the reload at frame 50
        // or 51.
        rifle.ClipAmmo = 12;
        rifle.Reload();
        Scenes.Step(49);
        Assert.True(handler.isReloading);
        Scenes.Step(2);
        Assert.Equal(rifle.MaxAmmo, rifle.ClipAmmo);
        Assert.False(handler.isReloading);

        // The pistol is made current while it is no longer in the list. ChangeWeapon must still go
        // to the rifle and hide the pistol.
        handler.weaponList.Remove(pistol);
        handler.SetWeapon(pistol);
        handler.ChangeWeapon();
        Assert.Same(rifle, handler.currentWeapon);
        Assert.False(pistol.gameObject.activeSelf);
    }
}
