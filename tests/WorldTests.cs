/*
 * Tests world objects inside a played level: enemy patrol, attack, hit and death, turret aiming,
 * portal spawning, explosives, activation groups, platforms, bricks, crates and the camera.
 * Helpers build test objects inactive, fill in their fields and then activate them, so each
 * component starts with those values. Count tallies live transforms by name so that spawned clones
 * can be counted. Tests move objects directly, step frames, and pin down timings and states with
 * their assertions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Counts every Transform with the given name, which catches instantiated objects carrying the
    /// (Clone) suffix.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    /// <summary>
    /// The player's collider serves as the other side of the collision messages sent by hand below.
    /// </summary>
    static Collider2D PlayerBox() { return Scenes.player.GetComponent<Collider2D>(); }

    [Fact]
    public void EnemyPatrolsBetweenItsPointsLeavesTrailsAttacksAndDies()
    {
        // The enemy is expected to be patrolling, with point A 2 units left of its start and
        // trails appearing while it moves.
        var player = PlayLevel(-3);
        var enemy = Scenes.enemy;
        Scenes.Step(20);
        Assert.Equal(MyEnemyController.CharacterStates.patrol, enemy._currentState);
        Assert.Equal(enemy._movementSettings.startPoint.x - 2, enemy._movementSettings.pointA.x, 3);
        Assert.True(Count("EnemyTrail(Clone)") > 0);
        // After 60 more frames it idles with point B as its destination, and 80 frames later it
        // moves right while facing right.
        Scenes.Step(60);
        Assert.Equal(MyEnemyController.CharacterStates.idle, enemy._currentState);
        Assert.Equal(enemy._movementSettings.pointB, enemy._movementSettings.destination);
        Scenes.Step(80);
        Assert.True(enemy._rigidbody.velocity.x > 0 && enemy._movementSettings.facingRight);
        // Turning the object off and on again must not stop trails from being spawned.
        enemy.gameObject.SetActive(false);
        enemy.gameObject.SetActive(true);
        Scenes.Step(30);
        Assert.True(Count("EnemyTrail(Clone)") > 0);

        // With the player at x 8, within 3 frames the enemy attacks and a projectile fired by an
        // enemy exists.
        player.transform.position = new Vector3(8, 0.5f, 0);
        Scenes.Step(3);
        Assert.Equal(MyEnemyController.CharacterStates.attack, enemy._currentState);
        Assert.Contains(Object.FindObjectsOfType<projectileController>(), b => b.currentShooter == projectileController.shooter.enemy);

        // 35 damage puts the enemy into hit, and once the hit clip has played and 55 frames pass
        // it is back in attack.
        enemy.TakeDamage(35);
        Assert.Equal(MyEnemyController.CharacterStates.hit, enemy._currentState);
        enemy._animator.Play("hit");
        Scenes.Step(55);
        Assert.Equal(MyEnemyController.CharacterStates.attack, enemy._currentState);
        int score = Scenes.level.Score;
        // A 100-damage kill makes the body kinematic and disables the collider, and scoreMildEnemy
        // is added within 5 frames. A later request for idle must leave it dead.
        enemy.TakeDamage(100);
        Assert.True(enemy.IsDead() && enemy._rigidbody.isKinematic && !enemy._collider.enabled);
        Scenes.Step(5);
        Assert.Equal(score + Scenes.resources.scoreMildEnemy, Scenes.level.Score);
        enemy.OnStateChange(MyEnemyController.CharacterStates.idle);
        Assert.True(enemy.IsDead());
    }

    [Fact]
    public void EnemyAttacksOnlyInRangeAndWhenAllowed()
    {
        var player = PlayLevel(11);
        var enemy = Scenes.enemy;
        // With canAttack false the enemy never attacks. With it true, a player moved to x -30 is
        // out of range.
        enemy.canAttack = false;
        Scenes.Step(5);
        Assert.NotEqual(MyEnemyController.CharacterStates.attack, enemy._currentState);
        enemy.canAttack = true;
        player.transform.position = new Vector3(-30, 0.5f, 0);
        Scenes.Step(5);
        Assert.NotEqual(MyEnemyController.CharacterStates.attack, enemy._currentState);
    }

    [Fact]
    public void EnemyFallsToTheGroundAndBackFromAHitInPortalStateFacesThePlayer()
    {
        var player = PlayLevel(8);
        var enemy = Scenes.enemy;
        enemy.canAttack = false;
        // The after-physics hook is wrapped to drop the enemy onto the ground each step before
        // running the original hook, so it settles back at its starting height.
        var host = Engine.afterPhysics;
        Engine.afterPhysics = () => { Physics.Fall(enemy._rigidbody, Scenes.ground); host(); };
        float y = enemy.transform.position.y;
        enemy.transform.position = new Vector3(12, 4, 0);
        Scenes.Step(40);
        Assert.Equal(y, enemy.transform.position.y, 2);

        // Entering portal state turns the enemy to face left. After a hit and 55 frames, with the
        // player to its right at x 16, it is back in portal state facing and moving right.
        enemy.OnStateChange(MyEnemyController.CharacterStates.portal);
        Assert.False(enemy._movementSettings.facingRight);
        enemy.TakeDamage(10);
        player.transform.position = new Vector3(16, 0.5f, 0);
        enemy._animator.Play("hit");
        Scenes.Step(55);
        Assert.Equal(MyEnemyController.CharacterStates.portal, enemy._currentState);
        Assert.True(enemy._movementSettings.facingRight && enemy._rigidbody.velocity.x > 0);
    }

    /// <summary>
    /// Builds an inactive turret and fills every public Sprite field with a sprite named after that
    /// field and every bulletSpawn Transform with the turret's own transform. It borrows the
    /// enemy's projectile, sets range 20, then activates.
    /// </summary>
    static TurrelController Turret(Vector3 at)
    {
        var go = new GameObject("Turret");
        go.SetActive(false);
        go.transform.position = at;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        var turret = go.AddComponent<TurrelController>();
        foreach (var f in typeof(TurrelController).GetFields())
        {
            if (f.FieldType == typeof(Sprite)) f.SetValue(turret, new Sprite { name = f.Name });
            if (f.FieldType == typeof(Transform) && f.Name.StartsWith("bulletSpawn")) f.SetValue(turret, go.transform);
        }
        turret._weapon.projectile = Scenes.enemy._weapon.projectile;
        turret.distanceToAttack = 20;
        turret.canAttack = true;
        go.SetActive(true);
        return turret;
    }

    [Fact]
    public void TurretAimsInEightDirectionsAndShoots()
    {
        PlayLevel();
        // 5 units right of the player's pivot, the turret shows sprite90 and fires a bullet with
        // velocity (-8, 0), back toward the player.
        Vector3 pivot = Scenes.player.pivot.position;
        var turret = Turret(pivot + new Vector3(5, 0, 0));
        Scenes.Step(2);
        Assert.Equal(TurrelController.CharacterStates.attack, turret._currentState);
        Assert.Same(turret.sprite90, turret._render.sprite);
        var bullet = Object.FindObjectsOfType<projectileController>().Single();
        Assert.Equal(new Vector2(-8, 0), bullet.velocity);

        (Vector3 offset, Sprite sprite)[] bands =
        {
            (new Vector3(0, -5, 0), turret.sprite90), (new Vector3(3, -4, 0), turret.sprite45),
            (new Vector3(3, 4, 0), turret.sprite135), (new Vector3(0, 5, 0), turret.sprite180),
            (new Vector3(-3, 4, 0), turret.sprite225), (new Vector3(-5, 0, 0), turret.sprite270),
            (new Vector3(-3, -4, 0), turret.sprite315), (new Vector3(0.5f, -5, 0), turret.sprite360),
        };
        // Each offset moves the turret around the pivot, and the sprite names the band that offset
        // must fall in. (0, -5) gives sprite90 while (0.5, -5) must give sprite360.
        foreach (var band in bands)
        {
            turret.transform.position = pivot + band.offset;
            Scenes.Step();
            Assert.Same(band.sprite, turret._render.sprite);
        }
        // 200 damage kills the turret and disables its collider.
        turret.TakeDamage(200);
        Assert.True(turret.IsDead() && !turret.GetComponent<BoxCollider2D>().enabled);
    }

    /// <summary>
    /// Builds an inactive portal with idle time 1, generate time 2 and range 5 that spawns at its
    /// own transform from an Enemy prefab given a body, collider, animator and controller.
    /// </summary>
    static PortalController Portal(float x)
    {
        var go = new GameObject("Portal");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0.5f, 0);
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        var portal = go.AddComponent<PortalController>();
        portal.idleTime = 1;
        portal.generateTime = 2;
        portal.distanceToAttack = 5;
        portal.spawnPoint = go.transform;
        portal.enemy = Engine.Prefab("Enemy");
        portal.enemy.AddComponent<Rigidbody2D>();
        portal.enemy.AddComponent<BoxCollider2D>();
        portal.enemy.AddComponent<Animator>();
        portal.enemy.AddComponent<MyEnemyController>();
        go.SetActive(true);
        return portal;
    }

    [Fact]
    public void PortalSpawnsEnemiesOnlyWhileThePlayerIsNearAndCanBeKilled()
    {
        // The near portal at x -8 and the far one at x -30 stand at different distances from the
        // player. No enemy appears for 45 frames, and by frame 55 the near portal is generating.
        PlayLevel(-10);
        var far = Portal(-30);
        var near = Portal(-8);
        Scenes.Step(45);
        Assert.Equal(0, Count("Enemy(Clone)"));
        Scenes.Step(10);
        Assert.Equal(PortalController.PortalStates.generate, near._currentState);
        var spawned = Object.FindObjectsOfType<MyEnemyController>().Last();
        // The spawned enemy starts in portal state within 1 unit of the near portal's x.
        Assert.Equal(MyEnemyController.CharacterStates.portal, spawned._currentState);
        Assert.InRange(spawned.transform.position.x, -9f, -7f);
        // A hit interrupts the portal and returns it to generate without another spawn. 105 frames
        // later a second enemy exists, while the far portal stays idle.
        near.TakeDamage(10);
        near._animator.Play("hit");
        Scenes.Step(55);
        Assert.Equal(PortalController.PortalStates.generate, near._currentState);
        Assert.Equal(1, Count("Enemy(Clone)"));
        Scenes.Step(105);
        Assert.Equal(2, Count("Enemy(Clone)"));
        Assert.Equal(PortalController.PortalStates.idle, far._currentState);

        // Three hits of 35 kill the portal and disable its collider, and no new enemy appears in
        // the next 150 frames.
        for (int i = 0; i < 3; i++) near.TakeDamage(35);
        Assert.True(near.IsDead() && !near.GetComponent<BoxCollider2D>().enabled);
        Scenes.Step(150);
        Assert.Equal(2, Count("Enemy(Clone)"));
    }

    [Fact]
    public void ExplosiveCountsDownHitsThenDamagesWhatIsInItsRadius()
    {
        // Explosive with health 2 and radius 3 that damages only the enemy layer. The enemy at x
        // 12 is inside the radius, and the player keeps full health because his layer is not in
        // damageLayer.
        var player = PlayLevel(10);
        var explosive = Make<BoxCollider2D>("Untagged", 11, 0.5f).gameObject;
        explosive.AddComponent<Animator>();
        var blast = explosive.AddComponent<ExplosivesController>();
        blast.health_init = 2;
        blast.radius = 3;
        blast.damageLayer = 1 << Scenes.EnemyLayer;
        Scenes.enemy.transform.position = new Vector3(12, 0.5f, 0);
        Scenes.Step();

        // Negative damage leaves health at 2, and 1 damage leaves it alive. 5 then brings health
        // to 0 rather than below, kills it, disables its collider and kills the enemy in range.
        blast.TakeDamage(-3);
        Assert.Equal(2, blast.health);
        blast.TakeDamage(1);
        Assert.False(blast.IsDead());
        blast.TakeDamage(5);
        Assert.Equal(0, blast.health);
        Assert.True(blast.IsDead() && !explosive.GetComponent<Collider2D>().enabled);
        Assert.True(Scenes.enemy.IsDead());
        Assert.Equal(3, player.health);
    }

    [Fact]
    public void GroupsSwitchEnemiesAndBonusesOffFarAwayAndOnNearby()
    {
        // After 10 frames the enemy and the bonus at x -50 are both off. With the player at 0 only
        // the enemy comes back, and with him at x -40 the bonus returns.
        var player = PlayLevel(-20);
        var bonus = Make<SpriteRenderer>("Untagged", -50, 0).gameObject;
        Scenes.level.enemyController.bonusObjects.Add(bonus);
        Scenes.Step(10);
        Assert.False(Scenes.enemy.gameObject.activeSelf || bonus.activeSelf);
        player.transform.position = new Vector3(0, 0.5f, 0);
        Scenes.Step(10);
        Assert.True(Scenes.enemy.gameObject.activeSelf);
        Assert.False(bonus.activeSelf);
        player.transform.position = new Vector3(-40, 0.5f, 0);
        Scenes.Step(10);
        Assert.True(bonus.activeSelf);
    }

    /// <summary>
    /// Builds an inactive kinematic platform with a trigger box, plus a second box stored in col as
    /// the solid surface.
    /// </summary>
    static PlatformController Platform(PlatformController.PlatformType type)
    {
        var go = new GameObject("Platform");
        go.SetActive(false);
        go.transform.position = new Vector3(0, -3, 0);
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var platform = go.AddComponent<PlatformController>();
        platform.col = go.AddComponent<BoxCollider2D>();
        platform._currentType = type;
        go.SetActive(true);
        return platform;
    }

    [Fact]
    public void PlatformsLetThePlayerUpFromBelowCarryHimAndFallAfterTheDelay()
    {
        var player = PlayLevel();
        // A simple platform above the player at y 2 keeps col disabled and does not parent him. It
        // is then moved out of the way.
        var simple = Platform(PlatformController.PlatformType.simple);
        simple.transform.position = new Vector3(0, 2, 0);
        Scenes.Step(2);
        Assert.False(simple.col.enabled);
        Assert.Null(player.transform.parent);
        simple.transform.position = new Vector3(30, 2, 0);

        // A falling platform just under the player enables col, parents him and sets his gravity
        // to 2.5. It stays kinematic through 49 frames and is dynamic by frame 51.
        var platform = Platform(PlatformController.PlatformType.falling);
        var body = platform.GetComponent<Rigidbody2D>();
        platform.transform.position = new Vector3(0, -1, 0);
        Scenes.Step();
        Assert.True(platform.col.enabled);
        Assert.Same(platform.transform, player.transform.parent);
        Assert.Equal(2.5f, player._rigidbody.gravityScale);
        Scenes.Step(49);
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Scenes.Step(2);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        // While it moves down at velocity -1, the player stays parented every frame and ends at y
        // -0.5.
        body.velocity = new Vector2(0, -1);
        for (int i = 0; i < 50; i++)
        {
            Scenes.Step();
            Assert.Same(platform.transform, player.transform.parent);
        }
        Assert.Equal(-0.5f, player.transform.position.y, 3);
        // Jumping unparents him and sets gravity back to 5, and the simple platform, never stood
        // on, stays kinematic.
        Scenes.controls.Jump();
        Scenes.Step(10);
        Assert.Null(player.transform.parent);
        Assert.Equal(5f, player._rigidbody.gravityScale);
        Assert.Equal(RigidbodyType2D.Kinematic, simple.GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void BricksBreakOnlyFromBelowAndCratesOpenIntoEffects()
    {
        PlayLevel();
        // A brick at y 3 holding one inactive debris piece, with velocity (1, 2) and torque 3
        // listed for it.
        var brick = Make<BrickController>("Untagged", 0, 3);
        brick.pivot = brick.transform;
        var piece = new GameObject("piece").AddComponent<Rigidbody2D>();
        piece.transform.parent = brick.transform;
        piece.gameObject.SetActive(false);
        brick.debries = new System.Collections.Generic.List<Rigidbody2D> { piece };
        brick.velociies = new System.Collections.Generic.List<Vector2> { new Vector2(1, 2) };
        brick.torques = new System.Collections.Generic.List<float> { 3 };
        // A player hit from above (y 5) leaves the brick whole. From below (y 0.5) the brick is
        // destroyed, and its debris is unparented, activated and launched with the listed velocity
        // before being destroyed within 160 frames.
        Scenes.player.transform.position = new Vector3(0, 5, 0);
        Scenes.Step();
        brick.SendMessage("OnCollisionEnter2D", new Collision2D(PlayerBox()));
        Scenes.Step();
        Assert.True(brick);
        Scenes.player.transform.position = new Vector3(0, 0.5f, 0);
        Scenes.Step();
        brick.SendMessage("OnCollisionEnter2D", new Collision2D(PlayerBox()));
        Scenes.Step();
        Assert.False(brick);
        Assert.True(piece.gameObject.activeSelf && piece.transform.parent == null);
        Assert.Equal(new Vector2(1, 2), piece.velocity);
        Scenes.Step(160);
        Assert.False(piece);

        // The player touching the crate spawns a CrateEffect clone whose first collision plane is
        // the ground, and the crate no longer exists afterwards.
        var crate = Make<CrateController>("Untagged", 0, 0.5f);
        crate.effects.Add(Engine.Prefab("CrateEffect").AddComponent<ParticleSystem>().gameObject);
        crate.delay_before_destroy = 1;
        Scenes.Step();
        crate.SendMessage("OnTriggerEnter2D", PlayerBox());
        Scenes.Step();
        var effect = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "CrateEffect(Clone)");
        Assert.Same(Scenes.ground.transform, effect.planes[0]);
        Assert.False(crate);
    }

    [Fact]
    public void CameraFollowsThePlayerAndPlaysItsEffect()
    {
        var player = PlayLevel();
        // Within two frames the camera copies the player's x and y at z -10, and the player's
        // death plays the camera's effect_1 state.
        player.transform.position = new Vector3(7, 2, 0);
        Scenes.Step(2);
        Assert.Equal(new Vector3(7, 2, -10), Camera.main.transform.position);
        player.OnStateChange(MyPlayerController.CharacterStates.death);
        Assert.Equal(Animator.StringToHash("effect_1"), Camera.main.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash);
    }
}
