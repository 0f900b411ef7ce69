/*
 * Checks how damage, healing, collectibles and winning change health and score during a level. A
 * helper puts a component at the player's position with a box collider, a trigger by default, so
 * that contact registers on the following steps. Tests then step frames and assert on health,
 * score, UI, saved progress and scene changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoreTests : GameTest
{
    /// <summary>
    /// Places a T at the player's x and y. If T is itself a BoxCollider2D it is reused as the
    /// collider; otherwise a box is added. Passing trigger false makes it a solid contact.
    /// </summary>
    static T Touching<T>(MyPlayerController player, bool trigger = true) where T : Component
    {
        var thing = Make<T>("Untagged", player.transform.position.x, player.transform.position.y);
        var box = thing as BoxCollider2D ?? thing.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = trigger;
        return thing;
    }

    [Fact]
    public void HitsTakeHeartsAndDeathFailsTheLevel()
    {
        var player = PlayLevel();
        // One spike contact takes one heart, 3 to 2, and after 35 more frames the third heart icon
        // shows heart_off.
        Touching<SpikeController>(player);
        Scenes.Step();
        Assert.Equal(2, player.health);
        Scenes.Step(35);
        Assert.Same(Scenes.level.heathController.heart_off, Scenes.level.heathController.healths[2].sprite);

        // 5 damage is more than the remaining 2. Death is expected at once, stopping the camera
        // follow and the music.
        player.TakeDamage(5);
        Assert.Equal(MyPlayerController.CharacterStates.death, player.currentState);
        Assert.False(Camera.main.GetComponent<CameraMove>().enabled);
        Assert.False(Scenes.sound.musicSource.isPlaying);
        // After 80 frames the lose canvas has replaced the game UI, time is frozen at 0 and a
        // bottom banner ad has been shown.
        Scenes.Step(80);
        Assert.True(Scenes.level.LooseCanvas.enabled);
        Assert.False(Scenes.level.CanvasUI.enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains(AppodealAds.Unity.Api.Appodeal.BANNER_BOTTOM, AppodealAds.Unity.Android.AndroidAppodealClient.shown);
    }

    [Fact]
    public void FlameBarrelAndEnemyContactHurtOnceEveryTwoSeconds()
    {
        var player = PlayLevel();
        // The first burn lands on contact, so health is 2 within 50 frames. The next point is lost
        // only by frame 103, the two-second gap named by the test.
        var barrel = Touching<FlameBarrel>(player, false);
        Scenes.Step(50);
        Assert.Equal(2, player.health);
        Scenes.Step(53);
        Assert.Equal(1, player.health);
        // With the barrel gone, 101 frames let the cooldown run out before the enemy is moved onto
        // the player, where one contact takes the last point and sets dead.
        Object.Destroy(barrel.gameObject);
        Scenes.Step(101);
        Scenes.enemy.transform.position = player.transform.position;
        Scenes.Step(2);
        Assert.Equal(0, player.health);
        Assert.True(player.dead);
    }

    [Fact]
    public void UndyingKeepsHealthPotionsRestoreItAndTheDeadZoneKills()
    {
        var player = PlayLevel();
        // Undying blocks damage, so health stays 3. Once it is off, 2 damage leaves 1, and the
        // potion is expected to bring health back to 3 even though its value is 1.
        GameManager.Instance.Undying = true;
        player.TakeDamage(1);
        Assert.Equal(3, player.health);
        GameManager.Instance.Undying = false;
        player.TakeDamage(2);
        var potion = Touching<CollectiblesController>(player);
        potion.itemType = CollectiblesController.ItemType.potion;
        potion.value = 1;
        potion.gameObject.AddComponent<Animator>();
        Scenes.Step();
        Assert.Equal(3, player.health);

        // A collider tagged DeadZone kills on touch, whatever the health.
        Touching<BoxCollider2D>(player).tag = "DeadZone";
        Scenes.Step();
        Assert.True(player.IsDead());
    }

    [Fact]
    public void CoinsAreTakenOnceAndTheScoreCountsUp()
    {
        // The scene counts 30 items and the score starts at 5. After 5 frames the score, its text
        // and the pickCoin sound show 10, and 50 more frames leave it at 10, so each coin counts
        // once.
        var player = PlayLevel(3);
        Assert.Equal(30, Scenes.level.totalItemsInScene);
        Assert.Equal(5, Scenes.level.Score);
        Scenes.Step(5);
        Assert.Equal(10, Scenes.level.Score);
        Assert.Equal("10", Scenes.level.scoreText.text);
        Assert.Contains(Scenes.resources.pickCoin, Scenes.sound.efxSource.played);
        Scenes.Step(50);
        Assert.Equal(10, Scenes.level.Score);

        // A goblet worth 20 adds 20 to the score but is not added to totalItemsInScene, which
        // stays 30.
        var goblet = Touching<CollectiblesController>(player);
        goblet.itemType = CollectiblesController.ItemType.goblet;
        goblet.value = 20;
        goblet.gameObject.AddComponent<Animator>();
        Scenes.Step(10);
        Assert.Equal(30, Scenes.level.Score);
        Assert.Equal(30, Scenes.level.totalItemsInScene);
    }

    [Fact]
    public void SpawnedItemsGroupsAndPopupsAddToTheScore()
    {
        var player = PlayLevel();
        // A spawned item worth 10 adds 10 to both the score and the scene total, 30 to 40. With
        // timeBeforeDestroy 1 it is gone after 41 more frames.
        var spawned = Make<SpawnCollectibleItem>();
        spawned.gameObject.AddComponent<SpriteRenderer>();
        spawned.item = 10;
        spawned.timeBeforeDestroy = 1f;
        Scenes.Step(10);
        Assert.Equal(10, Scenes.level.Score);
        Assert.Equal(40, Scenes.level.totalItemsInScene);
        Scenes.Step(41);
        Assert.False(spawned);

        // A group's disabled child coin is expected to have its collider enabled again after the
        // setAnim calls.
        var group = Make<CollectGroupController>();
        var coin = new GameObject("coin");
        coin.transform.parent = group.transform;
        coin.AddComponent<BoxCollider2D>().enabled = false;
        coin.AddComponent<Animator>();
        coin.AddComponent<CollectiblesController>();
        Scenes.Step();
        group.setAnim(true);
        group.setAnim(false);
        Assert.True(coin.GetComponent<BoxCollider2D>().enabled);

        // The popup is built inactive so that every field is set before its components wake.
        // InitText then shows the bonus as +7 and adds it, 10 to 17.
        var popup = new GameObject("popup");
        popup.SetActive(false);
        popup.AddComponent<Rigidbody2D>();
        popup.AddComponent<Animator>();
        var text = popup.AddComponent<TextScoreInScene>();
        text.scoreText = popup.AddComponent<Text>();
        text.colors.Add(Color.white);
        text.score = 7;
        text._txtType = TextScoreInScene.txtType.bonus;
        popup.SetActive(true);
        text.InitText();
        Scenes.Step(10);
        Assert.Equal("+7", text.scoreText.text);
        Assert.Equal(17, Scenes.level.Score);
    }

    [Fact]
    public void WinningSavesStarsCountsThePercentAndGoesOnToTheNextLevel()
    {
        // Walking to x 5 and then x 20 collects 20 of the 30 coins before the finish. 20 is two
        // thirds, so 2 stars are saved, and the win screen shows 67 / 100 % with two of three
        // coins lit.
        var player = PlayLevel(3);
        Scenes.Step(10);
        player.transform.position = new Vector3(5, 0.5f, 0);
        Scenes.Step(10);
        player.transform.position = new Vector3(20, 0.5f, 0);
        Scenes.Step();
        Assert.Equal(SceneController.levelState.levelWon, Scenes.level.currentLevelState);
        Assert.True(Scenes.level.WinCanvas.enabled && GameManager.Instance.Undying);
        Assert.Equal(2, SaveLoad.LoadPercentOfLevel(1));
        Scenes.Step(500);
        Assert.Equal("67 / 100 %", Scenes.winCanvas.finalScore.text);
        Assert.Equal(new[] { true, true, false }, Scenes.winCanvas.coins_bool);
        Assert.Equal(Scenes.winCanvas.color_on, Scenes.winCanvas.coins[1].color);

        // On the next step LevelIsWon moves to the mission scene, advancing the level to 2,
        // storing 1 under level1 and raising max_level to 2.
        Scenes.level.LevelIsWon();
        Scenes.Step();
        Assert.Equal("mission", Scene());
        Assert.Equal(2, Scenes.game.level);
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Assert.Equal(2, PlayerPrefs.GetInt("max_level"));

        // Loading the next level from level 1 must not lower max_level below 2.
        Scenes.game.level = 1;
        Scenes.game.LoadingNextLevel();
        Assert.Equal(2, Scenes.game.max_level);
    }
}
