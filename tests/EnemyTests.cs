// Enemies, room waves and the tutorial, wired as a room's scene wires them.
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : SceneTest
{
    // A melee enemy: model with Animator and AnimationEvent, death effect under it.
    static EnemyAI Melee(string name, GameObject parent, PlayerRig rig, Vector3 position = default)
    {
        // Tagged "Enemy" and made under the given parent. The wave test expects a spawned enemy to
        // leave that parent (parent null) and a dead one to come back under the spawner, inactive.
        var enemy = Make(name, position, parent, "Enemy");
        // A 1×4×1 box gives the enemy a body for the player's bullets to hit.
        Box(enemy, new Vector3(1, 4, 1));
        var ai = enemy.AddComponent<EnemyAI>();
        // With 100 health, a single TakeDamage(100) kills it. Damage 15 takes the player from 100
        // to 85 per hit, and each kill adds 10 score, as the chase test checks.
        ai.MaxHealth = 100;
        ai.Damage = 15;
        ai.CountScoreForMurder = 10;
        ai.Player = rig.Player.transform;
        // Both agent and obstacle are set. The chase test expects the agent to be disabled once
        // the enemy stands and attacks.
        ai.Agent = enemy.AddComponent<NavMeshAgent>();
        ai.Obstacle = enemy.AddComponent<NavMeshObstacle>();
        // The Animator sits on a child model, and the AnimationEvent beside it links back to the
        // AI. Calling its DealDamage is what hurts the player, not the Attack flag on its own.
        var model = PlayerRig.Child("Model", enemy, Vector3.zero);
        ai.AnimatorEnemy = model.AddComponent<Animator>();
        var hit = model.AddComponent<AnimationEvent>();
        hit.m_EnemyAI = ai;
        hit.attackaudio = model.AddComponent<AudioSource>();
        // The death effect starts hidden at local (0,1,0). On death it is shown and detached.
        // After TimeWaitToReturnFxDeath of 1 s it is back under Parent, the enemy, hidden at that
        // same local position.
        ai.FxDeath = PlayerRig.Child("FxDeath", enemy, new Vector3(0, 1, 0));
        ai.FxDeath.SetActive(false);
        ai.FxDeath.AddComponent<ReturnFxToParent>().Parent = enemy.transform;
        ai.TimeWaitToReturnFxDeath = 1;
        return ai;
    }

    // A holo screen (Animation) holding a locked key-sequence lock.
    static ControlInteractiveObjects Holo(out Animation screen)
    {
        // The root holds the Animation whose Played list the tests read. The lock is a child of
        // it, so a test reaches the root through the out parameter and the lock through the return
        // value.
        var holo = Make("Holo");
        screen = holo.AddComponent<Animation>();
        var lockObj = PlayerRig.Child("Lock", holo, Vector3.zero);
        lockObj.AddComponent<Animator>();
        var control = lockObj.AddComponent<ControlInteractiveObjects>();
        control.BlockIcon = PlayerRig.Child("BlockIcon", lockObj, Vector3.zero);
        var key = PlayerRig.Child("Key0", lockObj, Vector3.zero);
        // The one key starts hidden and BlockIcon starts shown. Unlocking is expected to flip
        // both, which the wave and tutorial tests assert.
        key.SetActive(false);
        control.Keys = new[] { key.AddComponent<Key>() };
        // Activated only after the lock, icon and key are wired, so its components are enabled
        // with those references already set.
        holo.SetActive(true);
        return control;
    }

    /// <summary>
    /// A 2×2×2 box, with Box's third argument set, that the player enters by teleporting to its
    /// position. The wave and tutorial tests use these as entry zones.
    /// </summary>
    static GameObject Trigger(string name, Vector3 position)
    {
        var obj = Make(name, position);
        Box(obj, new Vector3(2, 2, 2), true);
        return obj;
    }

    /// <summary>
    /// Two waves of sizes 2 and 1 share one pool of two enemies, so the second wave reuses an enemy
    /// killed in the first. Each finished wave turns on the next point in
    /// PointsActivateAfterFinishWave. Only the last wave plays the holo screen and unlocks its key.
    /// </summary>
    [Fact]
    public void RoomWavesSpawnFromPoolThenOpenTeleportsAndHolo()
    {
        var rig = new PlayerRig().Activate();
        var spawner = Make("Spawner", new Vector3(0, 0, 30));
        var pool = spawner.AddComponent<PoolSpawnSystem>();
        // Counts per wave: wave 0 takes both enemies, and wave 1 takes one of them again.
        pool.CountEnemiesInWaves.AddRange(new[] { 2, 1 });
        var drop = Make("DropHealth");
        // The pool has one health drop. The test expects it to be parented to the first spawned
        // enemy and shown when that enemy dies.
        pool.DropsHealth.Add(drop);
        var first = Melee("E0", spawner, rig, spawner.transform.position);
        var second = Melee("E1", spawner, rig, spawner.transform.position);
        var manager = Make("Room").AddComponent<ManagerSpawns>();
        manager.Spawns.Add(pool);
        // One point per wave: after wave 0 only Point0 is on, and after wave 1 Point1 is on as
        // well.
        manager.PointsActivateAfterFinishWave = new[] { Make("Point0"), Make("Point1") };
        manager.InteractiveObjectsHolo = Holo(out var screen);
        var wave1 = Trigger("Wave1", new Vector3(0, 0, -10));
        // Both triggers are set up the same way on the same pool. The one entered second starts
        // wave 1.
        wave1.AddComponent<ActivateNextWave>().SpawnsThisRoom = new[] { pool };
        var wave2 = Trigger("Wave2", new Vector3(10, 0, 0));
        wave2.AddComponent<ActivateNextWave>().SpawnsThisRoom = new[] { pool };
        foreach (var obj in new[] { spawner, manager.gameObject, wave1, wave2 })
        {
            obj.SetActive(true);
        }
        // Two frames let the activated components start before the player moves.
        Frames(2);

        // Entering the trigger starts wave 1 once: two enemies leave the pool, the first carries the drop.
        rig.Controller.Teleport(new Vector3(0, 0, -10));
        Frames(2);
        // A destroyed Unity object compares equal to null, so this checks that the trigger removed
        // itself after its one use.
        Assert.True(wave1 == null);
        // Spawning activates the first enemy and detaches the second from the spawner.
        Assert.True(first.gameObject.activeSelf && second.transform.parent == null);
        Assert.Equal(first.transform, drop.transform.parent);

        // 100 damage equals MaxHealth, so this kills it at once.
        first.TakeDamage(100);
        Frames(1);
        Assert.Equal(spawner.transform, first.transform.parent);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(drop.activeSelf);
        // Wave 0 is not clear while the second enemy still lives.
        Assert.False(pool.ClearWaves[0]);
        second.TakeDamage(100);
        // Clearing is checked after 30 frames. The flag and the first point are expected to follow
        // the last death within that time.
        Frames(30);
        Assert.True(pool.ClearWaves[0]);
        Assert.False(pool.AllWavesFinish);
        Assert.True(manager.PointsActivateAfterFinishWave[0].activeSelf);
        Assert.False(manager.PointsActivateAfterFinishWave[1].activeSelf);
        // The holo screen waits for all waves, so nothing has played yet.
        Assert.Empty(screen.Played);

        // Back where the first trigger was: nothing; the second trigger starts wave 2.
        rig.Controller.Teleport(new Vector3(0, 0, 0));
        Frames(2);
        // Wave1's trigger is gone, so standing on its spot spawns nothing.
        rig.Controller.Teleport(new Vector3(0, 0, -10));
        Frames(2);
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        rig.Controller.Teleport(new Vector3(10, 0, 0));
        Frames(2);
        // Which of the two pooled enemies wave 1 reuses is left open. The test takes whichever is
        // active and checks that exactly one is.
        var last = first.gameObject.activeSelf ? first : second;
        Assert.True(last.gameObject.activeSelf);
        Assert.False(first.gameObject.activeSelf && second.gameObject.activeSelf);
        last.TakeDamage(100);
        Frames(30);
        Assert.True(pool.AllWavesFinish);
        Assert.True(manager.PointsActivateAfterFinishWave[1].activeSelf);
        // The holo screen plays its default clip once, and only after the final wave.
        Assert.Equal(new[] { Animation.DefaultClip }, screen.Played);
        // Finishing the room unlocks the holo's lock: BlockIcon hides and its key shows.
        Assert.False(manager.InteractiveObjectsHolo.BlockIcon.activeSelf);
        Assert.True(manager.InteractiveObjectsHolo.Keys[0].gameObject.activeSelf);
    }

    /// <summary>
    /// The player starts at the origin and the spawner sits 10 units ahead on z. There is one wave
    /// of one enemy, with a health drop and an ammo drop.
    /// </summary>
    [Fact]
    public void MeleeEnemyChasesAttacksByAnimationEventAndDies()
    {
        var rig = new PlayerRig().Activate();
        var spawner = Make("Spawner", new Vector3(0, 0, 10));
        var pool = spawner.AddComponent<PoolSpawnSystem>();
        pool.CountEnemiesInWaves.Add(1);
        pool.DropsHealth.Add(Make("DropHealth"));
        pool.DropsAmmo.Add(Make("DropAmmo"));
        var ai = Melee("Enemy", spawner, rig, spawner.transform.position);
        int deaths = 0;
        // The listener counts how often the death event fires.
        ai.gameObject.AddComponent<EventDeath>().eventDeath.AddListener(() => deaths++);
        spawner.SetActive(true);
        Frames(1);
        // The wave starts by a direct call rather than by a trigger.
        pool.ActivateNextWave();

        // It walks up to StopDistance, stops its agent and swings.
        Frames(150);
        Assert.Equal(EnemyAI.StateEnemy.Attack, ai.CurrentState);
        // From z = 10 the enemy stops between 2 and 2.8 units from the player at the origin.
        Assert.InRange(ai.transform.position.z, 2f, 2.8f);
        Assert.True(ai.AnimatorEnemy.GetBool("Attack"));
        Assert.False(ai.Agent.enabled);
        // Reaching Attack and setting the Attack flag leave health at 100. Only DealDamage applies
        // the 15.
        Assert.Equal(100, rig.Controller.CurrentHealth);
        ai.AnimatorEnemy.GetComponent<AnimationEvent>().DealDamage();
        Assert.Equal(85, rig.Controller.CurrentHealth);

        // On death the player gets 10 score, both drops show, and the effect is shown and
        // detached. The enemy is hidden and back under the spawner, and the death event fires
        // once.
        ai.TakeDamage(100);
        Frames(1);
        Assert.Equal(10, rig.Controller.CurrentScore);
        Assert.True(pool.DropsHealth[0].activeSelf && pool.DropsAmmo[0].activeSelf);
        Assert.True(ai.FxDeath.activeSelf);
        // Detached because a child of an inactive object is inactive in the hierarchy, so under
        // the hidden enemy the effect could not show.
        Assert.Null(ai.FxDeath.transform.parent);
        Assert.False(ai.gameObject.activeSelf);
        Assert.Equal(spawner.transform, ai.transform.parent);
        Assert.Equal(1, deaths);

        // After its time the effect is back under the enemy, hidden, where it was.
        Frames(51);
        // By then the 1 s TimeWaitToReturnFxDeath from Melee has passed.
        Assert.Equal(ai.transform, ai.FxDeath.transform.parent);
        Assert.False(ai.FxDeath.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), ai.FxDeath.transform.localPosition);
    }

    /// <summary>
    /// The player stays: 100 − 30 = 70 health, no score. The player leaves to z = −10 before the
    /// blast: no damage. The kamikaze is shot first: no damage, 10 score. Another enemy blocks it,
    /// so it stops farther than StopDistance: no damage.
    /// </summary>
    [Theory]
    [InlineData(false, false, 70, 0)]
    [InlineData(true, false, 100, 0)]
    [InlineData(false, true, 100, 10)]
    [InlineData(false, false, 100, 0, true)]
    public void KamikazeExplodesAfterWaitHurtsInRangeScoresWhenShot(bool playerLeaves, bool shot, int health, int score, bool enemyAhead = false)
    {
        var rig = new PlayerRig().Activate();
        if (enemyAhead)
        {
            // Another enemy, a NavMesh obstacle too, in its way: it attacks from up to 4 units.
            var other = Make("Other", new Vector3(0, 0, 3), tag: "Enemy");
            Box(other, Vector3.one);
            other.AddComponent<NavMeshObstacle>();
            other.SetActive(true);
        }
        // It starts 8 units ahead. Unlike the melee enemy, it has no NavMeshObstacle, and its
        // death effect has no ReturnFxToParent.
        var enemy = Make("Kamikaze", new Vector3(0, 0, 8), tag: "Enemy");
        Box(enemy, new Vector3(1, 2, 1));
        var ai = enemy.AddComponent<KamikadzeAI>();
        ai.Player = rig.Player.transform;
        ai.MaxHealth = 100;
        ai.Damage = 30;
        ai.CountScoreForMurder = 10;
        ai.Agent = enemy.AddComponent<NavMeshAgent>();
        ai.AnimatorEnemy = enemy.AddComponent<Animator>();
        ai.audiattack = enemy.AddComponent<AudioSource>();
        ai.FxDeath = PlayerRig.Child("FxDeath", enemy, Vector3.zero);
        ai.FxDeath.SetActive(false);
        enemy.SetActive(true);
        // Steps at most 300 frames, stopping at the first frame the state is Attack.
        for (int i = 0; i < 300 && ai.CurrentState != KamikadzeAI.StateEnemy.Attack; i++)
        {
            Frames(1);
        }
        Assert.Equal(KamikadzeAI.StateEnemy.Attack, ai.CurrentState);
        // It reaches Attack while still beyond StopDistance only when another enemy stands in the
        // way.
        Assert.Equal(enemyAhead, ai.Distance > ai.StopDistance);

        if (playerLeaves)
        {
            // The player moves out while the countdown runs, so the blast finds no one in range.
            rig.Controller.Teleport(new Vector3(0, 0, -10));
        }
        if (shot)
        {
            // Killed before the countdown ends. It disappears within 20 frames and its blast never
            // lands.
            ai.TakeDamage(100);
        }
        // WaitToExplo (0.5 s) has not yet passed, then it has.
        Frames(20);
        // After 20 frames the wait is not over: only the shot one is gone, and no case has hurt
        // the player yet.
        Assert.Equal(!shot, enemy.activeSelf);
        Assert.Equal(100, rig.Controller.CurrentHealth);
        // Ten frames more pass the wait. Every kamikaze is gone, damage and score match the row,
        // and the attack sound played once in each case, the shot one included.
        Frames(10);
        Assert.False(enemy.activeSelf);
        Assert.Equal(health, rig.Controller.CurrentHealth);
        Assert.Equal(score, rig.Controller.CurrentScore);
        Assert.Equal(1, ai.audiattack.PlayCount);
    }

    /// <summary>
    /// Two target points serve three shooters. Each shooter takes the nearest free point and marks
    /// it taken, so the third finds none and stays at the spawner.
    /// </summary>
    [Fact]
    public void ShootersTakeFreePointsShootPlayerAndDieToBullet()
    {
        var rig = new PlayerRig().Activate();
        var points = Make("Points");
        var target = points.AddComponent<CheckPointTarget>();
        // From the spawner at (0,0,9), (0,0,6) is 3 away and (4,0,6) is 5 away. So the first
        // shooter takes the first point and the second shooter the other.
        foreach (var p in new[] { new Vector3(0, 0, 6), new Vector3(4, 0, 6) })
        {
            target.ObjectPoints.Add(PlayerRig.Child("Point", points, p).transform);
            // FreePoint runs parallel to ObjectPoints, one flag per point, true while no shooter
            // holds it.
            target.FreePoint.Add(true);
        }
        var spawner = Make("Spawner", new Vector3(0, 0, 9));
        var pool = spawner.AddComponent<PoolSpawnSystem>();
        pool.CountEnemiesInWaves.Add(3);
        var shooters = new ShooterAI[3];
        for (int i = 0; i < 3; i++)
        {
            var enemy = Make("Shooter" + i, spawner.transform.position, spawner, "Enemy");
            // Collider centre raised to (0,1,0), spanning y from −1 to 3.
            Box(enemy, new Vector3(1, 4, 1)).center = new Vector3(0, 1, 0);
            var ai = shooters[i] = enemy.AddComponent<ShooterAI>();
            ai.Player = rig.Player.transform;
            ai.MaxHealth = 100;
            ai.Damage = 10;
            ai.CountScoreForMurder = 5;
            ai.Agent = enemy.AddComponent<NavMeshAgent>();
            // All shooters share one CheckPointTarget, which is how they see each other's claims.
            ai.m_CheckPointTarget = target;
            // Shots leave from a muzzle 3.5 above the enemy's origin.
            ai.PointShoot = PlayerRig.Child("Muzzle", enemy, new Vector3(0, 3.5f, 0)).transform;
        }
        points.SetActive(true);
        spawner.SetActive(true);
        Frames(1);
        pool.ActivateNextWave();

        // Nearest point first, each point once; the third finds none and stays. None shoots
        // before one interval.
        Frames(50);
        // No shot lands in the first 50 frames.
        Assert.Equal(100, rig.Controller.CurrentHealth);
        Frames(50);
        Assert.Equal(target.ObjectPoints[0].position, shooters[0].transform.position);
        Assert.Equal(target.ObjectPoints[1].position, shooters[1].transform.position);
        // The third shooter stays exactly where it spawned.
        Assert.Equal(spawner.transform.position, shooters[2].transform.position);
        Assert.Equal(new[] { false, false }, target.FreePoint);
        Frames(100);
        // By 200 frames the shooters have hit the player.
        Assert.True(rig.Controller.CurrentHealth < 100);

        // The player's bullet kills the shooter straight ahead; its point is free again.
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, true);
        Frames(1);
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, false);
        Frames(30);
        Assert.False(shooters[0].gameObject.activeSelf);
        Assert.Equal(spawner.transform, shooters[0].transform.parent);
        // 5 is that shooter's CountScoreForMurder.
        Assert.Equal(5, rig.Controller.CurrentScore);
        Assert.True(target.FreePoint[0]);
    }

    /// <summary>
    /// The tutorial runs in order: grab the weapon, kill the enemy, teleport into the zone, swipe.
    /// Each step swaps which prompt image is shown, and the last one plays the holo screen and
    /// unlocks its lock.
    /// </summary>
    [Fact]
    public void TutorialGrabKillTeleportSwipeUnblocksOnce()
    {
        var rig = new PlayerRig().Activate();
        var tutorial = Make("Tutorial").AddComponent<TutorialM>();
        tutorial.ImageFire = PlayerRig.Child("ImageFire", tutorial.gameObject, Vector3.zero);
        tutorial.ImageTeleport = PlayerRig.Child("ImageTeleport", tutorial.gameObject, Vector3.zero);
        tutorial.ImageSwap = PlayerRig.Child("ImageSwap", tutorial.gameObject, Vector3.zero);
        // Only the fire prompt shows at the start; the other two appear as their steps come up.
        tutorial.ImageTeleport.SetActive(false);
        tutorial.ImageSwap.SetActive(false);
        // HoloScreen gets the lock's object, a child of the screen root, so the final assert reads
        // its ControlInteractiveObjects directly.
        tutorial.HoloScreen = Holo(out var screen).gameObject;
        // No parent, and not activated here: the enemy first shows once the weapon is taken.
        var enemy = Melee("Enemy", null, rig, new Vector3(0, 0, 9));
        tutorial.Enemy = enemy.gameObject;
        // The enemy's death event drives the tutorial to its next step.
        enemy.gameObject.AddComponent<EventDeath>().eventDeath.AddListener(tutorial.EnemyDead);
        // At eye height, 4 units ahead on the line of sight, so the first trigger pulse reaches
        // it.
        var weapon = Make("WeaponTutorial", new Vector3(0, 1.5f, 4), tag: "WeaponTutorial");
        Box(weapon, new Vector3(0.3f, 0.3f, 0.3f), true);
        weapon.AddComponent<WeaponTutorial>().tutorialM = tutorial;
        var zone = Trigger("TeleportZone", new Vector3(0, 0, -20));
        var teleportEvent = zone.AddComponent<PlayerTeleportEvent>();
        teleportEvent.eventTeleport.AddListener(tutorial.PlayerIsTeleport);
        teleportEvent.OneCall = true;
        // Listens on rig.Interact's object, where the player's turns raise eventSwipe.
        rig.Interact.gameObject.AddComponent<EventSwipeCamera>().eventSwipe.AddListener(tutorial.PlayerIsSwipe);
        foreach (var obj in new[] { tutorial.gameObject, weapon, zone })
        {
            obj.SetActive(true);
        }
        Frames(10);

        // Clicked, the weapon flies to the player, arms weapon 1 and shows the enemy.
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, true);
        Frames(1);
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, false);
        Frames(40);
        // The weapon object is destroyed once it reaches the player.
        Assert.True(weapon == null);
        // Weapon 1 becomes current and weapon 0 is hidden.
        Assert.Equal(rig.Interact.Weapons[1], rig.Interact.CurrentWeapon);
        Assert.False(rig.Interact.Weapons[0].activeSelf);
        Assert.True(enemy.gameObject.activeSelf);

        // Its death turns the fire prompt into the teleport prompt.
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, true);
        Frames(1);
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, false);
        Frames(30);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.False(tutorial.ImageFire.activeSelf);
        Assert.True(tutorial.ImageTeleport.activeSelf);

        // Entering the zone replaces the teleport prompt with the swipe prompt.
        rig.Controller.Teleport(zone.transform.position);
        Frames(2);
        Assert.False(tutorial.ImageTeleport.activeSelf);
        Assert.True(tutorial.ImageSwap.activeSelf);

        // Two swipes: the holo plays and the lock opens once.
        for (int i = 0; i < 2; i++)
        {
            // Each pass presses DpadRight for one frame, which turns the player and raises the
            // swipe event.
            OVRInput.SetButton(OVRInput.Button.DpadRight, true);
            Frames(1);
            OVRInput.SetButton(OVRInput.Button.DpadRight, false);
            Frames(2);
        }
        Assert.False(tutorial.ImageSwap.activeSelf);
        // Two swipes, yet the default clip plays only once.
        Assert.Equal(new[] { Animation.DefaultClip }, screen.Played);
        Assert.False(tutorial.HoloScreen.GetComponent<ControlInteractiveObjects>().BlockIcon.activeSelf);
    }
}
