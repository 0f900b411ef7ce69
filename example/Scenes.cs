/*
 * Install ties Build to sceneLoaded and runs gravity, then contact reporting, after each engine
 * physics step; Step only advances frames. Build makes the three managers the first time, then the
 * named scene's objects, using small helpers that gather each top-level object, inactive, in roots
 * and activate them together at the end. Key components are left in public static fields, which is
 * how the driver presses buttons and reads state; a field changes only when a scene that sets it
 * is built. Helper order matters where one object is wired to another built earlier, as the
 * player's weapons are to the inventory.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of a scene load: when SceneManager.sceneLoaded names a scene, this builds what
/// the scene file would hold, each object inactive with its fields set, then activates them in
/// order. Art and sounds are blank placeholders; the numbers are a designer's settings.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers for Body; masks shift 1 by them, so 1 &lt;&lt; EnemyLayer is 1024, the
    /// player's bullets' layerAttack, and 1 &lt;&lt; GroundLayer is 512, the player's ground mask.
    /// </summary>
    public const int PlayerLayer = 8, GroundLayer = 9, EnemyLayer = 10, BulletLayer = 11;

    /// <summary>
    /// These fields are never cleared, so after another scene loads a field can still point to an
    /// object of an earlier scene.
    /// </summary>
    public static GameManager game;
    public static SoundManager sound;
    public static ResourcesController resources;
    public static MainMenuController menu;
    public static levelController levels;
    public static CanvasMenuController difficulty;
    public static SceneController level;
    public static MyPlayerController player;
    public static PlayerUIController controls;
    public static MyEnemyController enemy;
    public static Collider2D ground;
    public static PopUpMenuScript pause;
    public static weaponInventory inventory;
    public static WinCanvasController winCanvas;
    public static CanvasMenuController winButtons, looseButtons;

    /// <summary>
    /// Top-level objects of the current Build: emptied at its start, activated at its end.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Builds each scene that loads, and adds the physics that the host does after the engine's
    /// physics step: gravity for the player, then contacts.
    /// </summary>
    public static void Install()
    {
        // Each call adds another handler, so a second Install would build every scene twice.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
        Engine.afterPhysics = () =>
        {
            // Gravity comes first so the contacts below see the player after any landing snap;
            // before the first level is built, player is unset and only contacts run.
            if (player) Physics.Fall(player._rigidbody, ground);
            Physics.ReportContacts();
        };
    }

    /// <summary>Runs frames, each with the host's physics.</summary>
    public static void Step(int frames = 1)
    {
        // Zero or a negative count runs no frame.
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void Build(string name)
    {
        roots.Clear();
        // The managers are made only while game tests false; their roots join this Build's list
        // and are activated with the scene's objects.
        if (!game) Managers();
        switch (name)
        {
            case "MainMenu": MainMenu(); break;
            case "help": Help(); break;
            case "story": Story(); break;
            case "levels": Levels(); break;
            case "loading": Loading(); break;
            case "mission": Mission(); break;
            case "endscene": EndScene(); break;
            // Any name not listed here builds a level.
            default: Level(); break;
        }
        // Only roots were deactivated, so activating one also activates the children made under
        // it; activation follows creation order, so in a level the SceneController object comes
        // before the player and enemy.
        foreach (var go in roots) go.SetActive(true);
    }

    static GameObject Make(string name, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent == null)
        {
            // A root is switched off before any component is added, so its scripts wait until
            // Build has set their fields; a child is left active itself and stays inactive in the
            // hierarchy through its root.
            go.SetActive(false);
            roots.Add(go);
        }
        else
            go.transform.parent = parent;
        return go;
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var go = Make(name, parent: parent.transform);
        // Set after parenting, so x and y are relative to the parent: Heart3 sits 3 units right of
        // the Hearts object.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Labels are tagged UI, which is how Program.Texts finds them; the Text sits on the tagged
    /// object itself.
    /// </summary>
    static Text Label(Transform parent, UIInfo.TextType type)
    {
        var go = Make(type.ToString(), "UI", parent);
        var info = Add<UIInfo>(go);
        info.uitype = UIInfo.UItype.text;
        info.textType = type;
        return Add<Text>(go);
    }

    /// <summary>
    /// Buttons are tagged UI too, but their empty Text is on an untagged child named Text, which
    /// GetComponentInChildren still reaches.
    /// </summary>
    static GameObject UIButton(Transform parent, UIInfo.ButtonType type)
    {
        var go = Make(type.ToString(), "UI", parent);
        Add<UIInfo>(go).buttonType = type;
        Add<Button>(go);
        Add<Text>(Child(go, "Text"));
        return go;
    }

    /// <summary>
    /// The canvas object is always a root; enabled is the Canvas component's own flag, separate
    /// from the object's active state, so NewGameQuestion is activated with the scene yet its
    /// canvas starts disabled.
    /// </summary>
    static Canvas MakeCanvas(string name, bool enabled, string tag = "Untagged")
    {
        var canvas = Add<Canvas>(Make(name, tag));
        canvas.enabled = enabled;
        return canvas;
    }

    /// <summary>
    /// Menu-type scenes get both scene controllers as separate roots; Loading skips this and has
    /// only a SimpleScenecontroller of type loading.
    /// </summary>
    static void Scene(SimpleScenecontroller.SceneType type)
    {
        Add<SimpleScenecontroller>(Make("SimpleSceneController")).sceneType = type;
        Add<MenuSceneController>(Make("MenuSceneController"));
    }

    // GameManager, SoundManager and ResourcesController come with the first scene and are kept.
    static void Managers()
    {
        game = Add<GameManager>(Make("GameManager"));
        game.target = 60;
        game.mainThemeClip = new AudioClip("main_theme");
        game.AdIsWorking = true;

        var sm = Make("SoundManager");
        sound = Add<SoundManager>(sm);
        sound.efxSource = Add<AudioSource>(sm);
        sound.musicSource = Add<AudioSource>(sm);
        sound.musicSource.loop = true;
        sound.effectSource = Add<AudioSource>(sm);
        sound.menuSound = new AudioClip("menu_click");

        resources = Add<ResourcesController>(Make("ResourcesController"));
        // Every public instance field of type AudioClip or Sprite gets a placeholder named after
        // the field, so none of them is null; fields of other types keep their defaults unless set
        // below.
        foreach (var f in typeof(ResourcesController).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(resources, new AudioClip(f.Name));
            if (f.FieldType == typeof(Sprite)) f.SetValue(resources, Blank(f.Name));
        }
        resources.PlayerDamage = 35;
        resources.EnemyDamage = 1;
        resources.scoreMildEnemy = 50;
    }

    static void MainMenu()
    {
        var ads = Make("StartAppBackPlugin");
        Add<advertController>(ads);
        Add<StartAppBackPlugin>(ads);
        Scene(SimpleScenecontroller.SceneType.menu);

        var main = MakeCanvas("MainCanvas", true).transform;
        foreach (var type in new[] { UIInfo.ButtonType.NewGame, UIInfo.ButtonType.ContinueInMainMenu, UIInfo.ButtonType.Help, UIInfo.ButtonType.Exit, UIInfo.ButtonType.SwitchLanguages })
            UIButton(main, type);
        menu = Add<MainMenuController>(Make("MainMenuController"));
        menu.mainLogo = Add<Image>(Child(main.gameObject, "Logo"));
        menu.rusLogo = Blank("logo_ru");
        menu.engLogo = Blank("logo_en");
        // QuitMenu starts enabled and NewGameQuestion disabled; each gets its question label here
        // and Yes and No labels in the loop below.
        menu.quitMenu = MakeCanvas("QuitMenu", true);
        Label(menu.quitMenu.transform, UIInfo.TextType.AreYouSure);
        menu.newGameQuestion = MakeCanvas("NewGameQuestion", false);
        Label(menu.newGameQuestion.transform, UIInfo.TextType.QuestionAboutnewGame);
        foreach (var canvas in new[] { menu.quitMenu, menu.newGameQuestion })
        {
            Label(canvas.transform, UIInfo.TextType.Yes);
            Label(canvas.transform, UIInfo.TextType.No);
        }
        menu.levelOfDifficultyCanvas = MakeCanvas("LevelOfDifficulty", false);
        menu.textOfCurrentLevelDifficult = Add<Text>(Child(menu.levelOfDifficultyCanvas.gameObject, "CurrentLevel"));
        DifficultyButtons(menu.levelOfDifficultyCanvas.transform);
    }

    static void DifficultyButtons(Transform canvas)
    {
        foreach (var type in new[] { UIInfo.ButtonType.Easy, UIInfo.ButtonType.Medium, UIInfo.ButtonType.Hard })
            UIButton(canvas, type);
    }

    static void Help()
    {
        Scene(SimpleScenecontroller.SceneType.menu);
        var canvas = MakeCanvas("HelpCanvas", true).transform;
        foreach (var type in new[] { UIInfo.TextType.HelpForward, UIInfo.TextType.HelpBack, UIInfo.TextType.HelpJump, UIInfo.TextType.HelpAttack1, UIInfo.TextType.HelpAttack2, UIInfo.TextType.HelpMenu, UIInfo.TextType.HelpWeapon })
            Label(canvas, type);
        UIButton(canvas, UIInfo.ButtonType.Exit);
    }

    // The story's "Go!" button starts level 1 through the level controller.
    static void Story()
    {
        Scene(SimpleScenecontroller.SceneType.menu);
        var canvas = MakeCanvas("StoryCanvas", true).transform;
        Label(canvas, UIInfo.TextType.StoryText);
        var go = UIButton(canvas, UIInfo.ButtonType.StartGame);
        var button = Add<levelButton>(go);
        button.level = 1;
        // The story scene has its own levelController holding only the Go button for level 1, and
        // it replaces whatever levels an earlier scene set.
        levels = Add<levelController>(Make("levelController"));
        levels.levelButtons.Add(button);
    }

    static void Levels()
    {
        Scene(SimpleScenecontroller.SceneType.menu);
        var canvas = MakeCanvas("LevelsCanvas", true).transform;
        levels = Add<levelController>(Make("levelController"));
        levels.enableColor = new Color(1f, 0.8f, 0f);
        levels.disableColor = new Color(0.3f, 0.3f, 0.3f);
        // Eight buttons for levels 1 to 8, each with a Padlock-tagged image and three stars
        // starting in disableColor; Program counts a level's stars by comparing their color with
        // enableColor.
        for (int i = 1; i <= 8; i++)
        {
            var go = UIButton(canvas, UIInfo.ButtonType.Level);
            var button = Add<levelButton>(go);
            button.level = i;
            Add<Image>(Make("Padlock", "Padlock", go.transform));
            for (int s = 0; s < 3; s++)
            {
                var star = Add<Image>(Child(go, "Star" + s));
                star.color = levels.disableColor;
                button.images.Add(star);
            }
            levels.levelButtons.Add(button);
        }
        UIButton(canvas, UIInfo.ButtonType.ChangeLevelDifficult);
        // The difficulty chooser is a disabled canvas tagged DifficultLevel, with a text tagged
        // DifficultLevelText and the same three difficulty buttons as the main menu.
        var diffCanvas = MakeCanvas("DifficultLevel", false, "DifficultLevel");
        Add<Text>(Make("DifficultLevelText", "DifficultLevelText", diffCanvas.transform));
        difficulty = Add<CanvasMenuController>(diffCanvas.gameObject);
        DifficultyButtons(diffCanvas.transform);
        UIButton(canvas, UIInfo.ButtonType.Exit);
    }

    static void Loading()
    {
        Label(MakeCanvas("LoadingCanvas", true).transform, UIInfo.TextType.Loading);
        Add<loadingScreen>(Make("loadingScreen"));
        Add<SimpleScenecontroller>(Make("SimpleSceneController")).sceneType = SimpleScenecontroller.SceneType.loading;
    }

    static void Mission()
    {
        Scene(SimpleScenecontroller.SceneType.menu);
        UIButton(MakeCanvas("MissionCanvas", true).transform, UIInfo.ButtonType.StartGame);
    }

    static void EndScene()
    {
        Scene(SimpleScenecontroller.SceneType.menu);
        var canvas = MakeCanvas("EndCanvas", true).transform;
        Label(canvas, UIInfo.TextType.EndText);
        Label(canvas, UIInfo.TextType.RequestToAssess);
        UIButton(canvas, UIInfo.ButtonType.Exit);
    }

    /// <summary>
    /// With the box centred on the position, the ground at y -1 and 1 high has its top at -0.5,
    /// exactly the bottom of the 2-high player and enemy at y 0.5, so both start resting on it.
    /// </summary>
    static GameObject Body(string name, string tag, int layer, float x, float y, float width, float height, bool trigger = false)
    {
        var go = Make(name, tag);
        go.layer = layer;
        go.transform.position = new Vector3(x, y, 0);
        var box = Add<BoxCollider2D>(go);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Bullet(string name, projectileController.shooter shooter, int targets)
    {
        // The template comes from Engine.Prefab, not Make, so it is not in roots; the player's
        // bullet gets mask 1024 and the enemy's 1 << PlayerLayer, 256.
        var go = Engine.Prefab(name);
        go.layer = BulletLayer;
        Add<BoxCollider2D>(go).size = new Vector2(0.2f, 0.2f);
        Add<Animator>(go);
        var bullet = Add<projectileController>(go);
        bullet._rigid = Add<Rigidbody2D>(go);
        bullet.currentShooter = shooter;
        bullet.layerAttack = targets;
        bullet.time_destroy = 3f;
        return go;
    }

    static PoolItem Effect(GameObject pool, string name)
    {
        // Pool items are children of the SceneController object, each with a half-second particle
        // system; Level makes three jump and three walk effects.
        var go = Child(pool, name);
        var item = Add<PoolItem>(go);
        item.effect = Add<ParticleSystem>(go);
        item.effect.duration = 0.5f;
        Add<ParticleSystemRenderer>(go);
        return item;
    }

    static Weapon Gun(GameObject owner, string name, Weapon.WeaponType type, float delay, GameObject bullet)
    {
        var go = Child(owner, name);
        var gun = Add<Weapon>(go);
        gun.weaponType = type;
        // Bullets spawn from a child 0.8 left of and 0.2 above the gun, and the clip starts full
        // at 30 of 30.
        gun.bulletSpawn = Child(go, "BulletSpawn", -0.8f, 0.2f).transform;
        gun._bullet = bullet;
        gun.speed = 15f;
        gun.delay = delay;
        gun.ClipAmmo = gun.MaxAmmo = 30;
        gun.reload_delay = 1f;
        return gun;
    }

    /// <summary>A level: the player on a long ground, three coins, one enemy, the win area.</summary>
    static void Level()
    {
        var sc = Make("SceneController");
        level = Add<SceneController>(sc);
        var presets = Add<LevelOfDifficultyContrller>(sc);
        // Three presets from soft to hard: enemy speed 1, 1.5, 2; projectile speed 6, 8, 10;
        // health_count 5, 3, 2; venom_probability 10, 30, 50; and each delay shrinking.
        presets.easyLevel = new LevelOfDifficultyContrller.EasyLevel { enemySpeed = 1f, projectileSpeed = 6f, health_count = 5, time_before_fall = 1.5f, timeBeforeNextAttack = 2f, idleTime = 2f, venom_probability = 10 };
        presets.mediumLevel = new LevelOfDifficultyContrller.MediumLevel { enemySpeed = 1.5f, projectileSpeed = 8f, health_count = 3, time_before_fall = 1f, timeBeforeNextAttack = 1.5f, idleTime = 1.5f, venom_probability = 30 };
        presets.hardLLevel = new LevelOfDifficultyContrller.HardLevel { enemySpeed = 2f, projectileSpeed = 10f, health_count = 2, time_before_fall = 0.5f, timeBeforeNextAttack = 1f, idleTime = 1f, venom_probability = 50 };
        var groups = Add<EnemyGroupController>(sc);
        groups.enableDistance = 15f;
        groups.disableDistance = 20f;
        var pool = Add<PoolController>(sc);
        for (int i = 0; i < 3; i++)
        {
            pool.jumpEffects.Add(Effect(sc, "JumpEffect" + i));
            pool.walkEffects.Add(Effect(sc, "WalkEffect" + i));
        }
        level.timeBeforeLevelFaild = 1.5f;
        Add<SimpleScenecontroller>(sc).sceneType = SimpleScenecontroller.SceneType.game;

        var hearts = Make("Hearts", "heathController");
        level.heathController = Add<HealthsController>(hearts);
        level.heathController.heart_on = Blank("heart_on");
        level.heathController.heart_off = Blank("heart_off");
        // Five heart images one unit apart under the Hearts object.
        for (int i = 0; i < 5; i++)
            level.heathController.healths.Add(Add<Image>(Child(hearts, "Heart" + i, i)));

        var ui = MakeCanvas("CanvasUI", true);
        level.CanvasUI = ui;
        level.scoreText = Add<Text>(Child(ui.gameObject, "Score"));
        foreach (var name in new[] { "Forward", "Back", "Jump", "Fire", "Pause" })
            Add<Image>(Make(name, "Buttons", ui.transform));
        // Inventory must run before Player, which writes the chosen weapon and weapon lists into
        // inventory; in a later level the order also keeps them from going into the previous
        // level's inventory.
        Inventory(ui.gameObject);
        PauseMenu();

        var win = MakeCanvas("WinCanvas", false, "WinCanvas");
        level.WinCanvas = win;
        Label(win.transform, UIInfo.TextType.WinText);
        winCanvas = Add<WinCanvasController>(win.gameObject);
        winCanvas.color_on = new Color(1f, 0.8f, 0f);
        winCanvas.color_off = new Color(0.3f, 0.3f, 0.3f);
        winCanvas.finalScore = Add<Text>(Child(win.gameObject, "FinalScore"));
        // Three stars start in color_off, and coins_bool gets one false per star so both lists
        // have three entries.
        for (int i = 0; i < 3; i++)
        {
            var star = Add<Image>(Child(win.gameObject, "Star" + i, i));
            star.color = winCanvas.color_off;
            winCanvas.coins.Add(star);
            winCanvas.coins_bool.Add(false);
        }
        winCanvas.effect_1 = Add<ParticleSystem>(Engine.Prefab("StarEffect"));
        winButtons = Add<CanvasMenuController>(win.gameObject);
        var loose = MakeCanvas("LooseCanvas", false);
        level.LooseCanvas = loose;
        Label(loose.transform, UIInfo.TextType.LooseText);
        looseButtons = Add<CanvasMenuController>(loose.gameObject);

        var cam = Make("Main Camera", "MainCamera");
        // The camera sits at z -10, in front of the scene's z 0, and CameraMove keeps this z while
        // following the player.
        cam.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(cam);
        Add<CameraMove>(cam);
        Add<Animator>(cam);
        var effect = Add<CameraEffectController>(cam);

        // With a centred box the ground spans x -15 to 65; it is kept in ground, the surface
        // Physics.Fall lands the player on.
        ground = Body("Ground", "Ground", GroundLayer, 25, -1, 80, 1).GetComponent<Collider2D>();

        Player();
        // The listener needs both the player and the camera's effect, so it follows Player and the
        // camera.
        player.player_died.AddListener(effect.SetEffectTrigger);
        Enemy(12f);
        for (int i = 0; i < 3; i++)
        {
            // Coins at x 3, 5 and 37, since the third gets 30 extra, as half-unit triggers; the
            // win area at x 20 lies between the second and third, so walking right from x 0 meets
            // two coins before it.
            var coin = Body("Coin" + i, "Untagged", 0, 3 + i * 2 + (i == 2 ? 30 : 0), 0.5f, 0.5f, 0.5f, true);
            Add<Animator>(coin);
            var c = Add<CollectiblesController>(coin);
            c.itemType = CollectiblesController.ItemType.coin;
            c.value = 10;
        }
        Body("WonArea", "WonArea", 0, 20, 0.5f, 1, 4, true);
    }

    static void Player()
    {
        var go = Body("Player", "Player", PlayerLayer, 0, 0.5f, 1, 2);
        Add<Animator>(go);
        Add<AudioSource>(go);
        Add<CharacterSoundManager>(go);
        player = Add<MyPlayerController>(go);
        player._rigidbody = Add<Rigidbody2D>(go);
        player._rigidbody.gravityScale = 5f;
        player.distToGround = 0.1f;
        player.anim_layer_hit = 1;
        player.pivot = Child(go, "Pivot", 0, 0.5f).transform;
        var move = player._movementSettings;
        move.speedX = 5f;
        move.speedY = move.speedJump = 400f;
        move.groundLayer = 1 << GroundLayer;

        var handler = Add<WeaponHandler>(go);
        handler.changingWeaponDelay = 0.5f;
        // Rifle and pistol share one bullet template; the rifle is current in both the handler and
        // the inventory that Inventory made.
        var bullet = Bullet("Bullet", projectileController.shooter.player, 1 << EnemyLayer);
        var rifle = Gun(go, "Rifle", Weapon.WeaponType.rifle, 0.3f, bullet);
        var pistol = Gun(go, "Pistol", Weapon.WeaponType.none, 0.5f, bullet);
        // The pistol is switched off itself, so it stays inactive after its root is activated.
        pistol.gameObject.SetActive(false);
        handler.weaponList.Add(rifle);
        handler.weaponList.Add(pistol);
        handler.currentWeapon = rifle;
        inventory.choosenWeapon = rifle;
        inventory.weaponListRifle.Add(rifle);
        inventory.weaponListPistol.Add(pistol);

        var trail = Add<WalkTrailController>(go);
        trail.player = player;
        trail.spawn_delay = 0.2f;
        trail.destroy_delay = 0.3f;
        controls = Add<PlayerUIController>(go);
        Add<PlayerPosition>(go);
        Add<SpriteRenderer>(Child(go, "Body"));
    }

    static void Enemy(float x)
    {
        var go = Body("Enemy", "Enemy", EnemyLayer, x, 0.5f, 1, 2);
        Add<Rigidbody2D>(go);
        Add<Animator>(go);
        Add<SpriteRenderer>(Child(go, "Body"));
        enemy = Add<MyEnemyController>(go);
        enemy.distanceToAttack = 8f;
        enemy.canAttack = true;
        enemy._movementSettings.velocityX = -1f;
        enemy._movementSettings.distance = 2f;
        enemy._weapon.projectileSpawnPosition = Child(go, "BulletSpawn", -0.8f, 0.2f).transform;
        enemy._weapon.projectile = Bullet("EnemyBullet", projectileController.shooter.enemy, 1 << PlayerLayer);
        var trail = Add<TrailController>(go);
        trail.trail = Engine.Prefab("EnemyTrail");
        trail.spawn_delay = 0.3f;
        trail.destroy_delay = 0.5f;
    }

    static void Inventory(GameObject ui)
    {
        var go = Child(ui, "WeaponInventory");
        inventory = Add<weaponInventory>(go);
        // MakeCanvas makes the inventory canvas a separate, disabled root rather than a child of
        // the UI canvas; it holds one item each for rifle and none, the types of the two guns.
        inventory.inventoryCanvas = MakeCanvas("InventoryCanvas", false);
        inventory.choosenItem = Blank("item_choosen");
        inventory.unchoosenItem = Blank("item_unchoosen");
        foreach (var type in new[] { Weapon.WeaponType.rifle, Weapon.WeaponType.none })
        {
            var item = Child(inventory.inventoryCanvas.gameObject, "Item_" + type);
            Add<Image>(item);
            Add<inventoryItem>(item).weaponType = type;
            inventory.items.Add(item.GetComponent<inventoryItem>());
        }
    }

    static void PauseMenu()
    {
        // The pause canvas starts enabled and is its own popUpMenu; Replay, Continue and Exit come
        // from UIButton, while Music is made by hand with no UIInfo and no UI tag, so Texts leaves
        // it out.
        var canvas = MakeCanvas("PopUpMenu", true);
        pause = Add<PopUpMenuScript>(canvas.gameObject);
        pause.popUpMenu = canvas;
        pause.btn_replay = UIButton(canvas.transform, UIInfo.ButtonType.Replay).GetComponent<Button>();
        pause.btn_contiue = UIButton(canvas.transform, UIInfo.ButtonType.ContinueInScene).GetComponent<Button>();
        pause.btn_exit = UIButton(canvas.transform, UIInfo.ButtonType.Exit).GetComponent<Button>();
        var music = Make("Music", parent: canvas.transform);
        pause.btn_music = Add<Button>(music);
        Add<Text>(Child(music, "Text"));
    }
}
