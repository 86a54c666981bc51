// Start-up (store check, analytics, scene loads) and the prototype scripts.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Xunit;

public class PrototypeTests : SceneTest
{
    // Activates obj (if any), runs frames until quit and returns what the scripts logged.
    static string Log(GameObject obj, int frames)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
            // Frames become engine seconds at 0.02 s each, so Log(x, 50) runs one second and
            // Log(x, 1) a single frame.
            Engine.Run(frames * 0.02f);
        }
        finally
        {
            // The writer is put back in finally, so a script that throws still leaves Console.Out
            // as it was for the next test.
            Console.SetOut(old);
        }
        return log.ToString();
    }

    // A shootable body: PlayHeal with its own object as parent.
    static PlayHeal Target(string name, Vector3 position, string tag)
    {
        // The object stays inactive until every field below is set; the 1×1×1 box puts each face
        // 0.5 from the centre, which the ray tests' hit points depend on.
        var obj = Make(name, position, tag: tag);
        Box(obj, Vector3.one);
        var heal = obj.AddComponent<PlayHeal>();
        heal._Text = obj.AddComponent<Text>();
        // Both fields name the object itself, so when the body dies the target object goes with it
        // and enemy.gameObject then compares equal to null.
        heal.thisbody = heal.parent = obj;
        obj.SetActive(true);
        return heal;
    }

    static int Alive()
    {
        // This counts by tag, so any Enemy-tagged body counts, not only spawned clones; the
        // expected counts leave out the prefab that sits under the inactive Prefabs object.
        return GameObject.FindGameObjectsWithTag("Enemy").Length;
    }

    [Theory]
    [InlineData(false, "You are NOT entitled to use this app.")]
    [InlineData(true, "You are entitled to use this app.")]
    public void EntitlementCheckQuitsUnlessEntitled(bool entitled, string line)
    {
        // This static flag is set before the scene loads, so the check reads the chosen value.
        Oculus.Platform.Entitlements.UserEntitled = entitled;
        // The scene is registered first, so LoadScene(0) builds it together with its Check object.
        Engine.Scenes.Add(("Start", () => new GameObject("Check").AddComponent<AppEntitlementCheck>()));
        SceneManager.LoadScene(0);
        Assert.Contains(line, Log(null, 50));
        // The test expects a quit request only when the user is not entitled.
        Assert.Equal(!entitled, Engine.QuitRequested);
    }

    [Fact]
    public void AnaliticSendsGameOverEvent()
    {
        var obj = Make("Analytics");
        // Only the potion count is set; the coin count of 100 and the weapon name in the expected
        // line are not set anywhere in the test.
        obj.AddComponent<Analitic>().totalPotions = 3;
        Assert.Contains("Analytics event gameOver: potions=3 coins=100 activeWeapon=Weapon_102", Log(obj, 1));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LoadlevelLoadsListedSceneOnly(bool listed)
    {
        // When the scene is not listed, '1.3_E' is missing from the scene list, and the load fails
        // and writes a log line.
        if (listed)
        {
            Engine.Scenes.Add(("1.3_E", () => new GameObject("Level")));
        }
        var loader = Make("Loader");
        loader.AddComponent<Loadlevel>();
        var log = Log(loader, 2);
        Assert.Equal(listed, GameObject.Find("Level") != null);
        // A single load replaces the scene, so the loader is destroyed only when the load
        // succeeds, and Unity's == then reports it as null.
        Assert.Equal(listed, loader == null);
        Assert.Equal(!listed, log.Contains("'1.3_E' couldn't be loaded"));
    }

    [Fact]
    public void AcyncLoadsAdditivelyThenLogs()
    {
        Engine.Scenes.Add(("Extra", () => new GameObject("ExtraRoom")));
        var loader = Make("Loader");
        loader.AddComponent<Acync>().name = "Extra";
        // The load is additive, so ExtraRoom joins the scene while the loader stays active; three
        // frames give the load time to finish and log.
        Assert.Contains("Loading complete", Log(loader, 3));
        Assert.NotNull(GameObject.Find("ExtraRoom"));
        Assert.True(loader.activeSelf);
    }

    [Fact]
    public void FireCyclesSkinsWithWrapAround()
    {
        var obj = Make("Hand");
        var fire = obj.AddComponent<Fire>();
        // Each of the three skins gets three inactive parts, so the test can see that the chosen
        // skin and its parts are switched on.
        fire.Skin = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            fire.Skin[i] = PlayerRig.Child("Skin" + i, obj, Vector3.zero);
            for (int c = 0; c < 3; c++)
            {
                PlayerRig.Child("Part", fire.Skin[i], Vector3.zero).SetActive(false);
            }
        }
        obj.SetActive(true);
        // One frame runs start-up before any touch is raised.
        Frames(1);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Up);
        Assert.True(fire.Skin[1].activeSelf && !fire.Skin[0].activeSelf);
        Assert.True(fire.Skin[1].transform.GetChild(2).gameObject.activeSelf);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Up);
        // Two more Ups step 1 → 2 → 0, wrapping at the end of the array.
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Up);
        Assert.Equal(0, fire.Weapon);
        // Down steps back from 0 and wraps round to the last index, 2.
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Down);
        Assert.True(fire.Skin[2].activeSelf && !fire.Skin[0].activeSelf);
        // Destroyed, it hears no more touches.
        UnityEngine.Object.Destroy(obj);
        // Destroy takes effect at the end of a frame, so one frame runs before the next touch, and
        // Weapon then stays at 2.
        Frames(1);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Down);
        Assert.Equal(2, fire.Weapon);
    }

    [Fact]
    public void DetectColoursCubeByTouch()
    {
        var cube = Make("Cube");
        var rend = cube.AddComponent<MeshRenderer>();
        cube.AddComponent<Detect>().cube = cube;
        cube.SetActive(true);
        Frames(1);
        // In TouchEvent order: SingleTap, Left, Right, Up, Down.
        var colours = new[] { Color.green, Color.black, Color.yellow, Color.blue, Color.red };
        for (int i = 0; i < colours.Length; i++)
        {
            // The cast relies on the enum values running from 0 to 4 in the order the colours are
            // listed.
            OVRTouchpad.Raise((OVRTouchpad.TouchEvent)i);
            Assert.Equal(colours[i], rend.material.color);
        }
    }

    [Fact]
    public void MissleShootsAfterReloadWhileAmmoLasts()
    {
        var gun = Make("Gun");
        var missle = gun.AddComponent<Missle>();
        missle.ani = gun;
        var anim = gun.AddComponent<Animation>();
        missle.muz = PlayerRig.Child("Muzzle", gun, Vector3.zero);
        var flash = missle.muz.AddComponent<MeshRenderer>();
        missle.ammoCount = 2;
        gun.SetActive(true);
        // Three frames let start-up finish before the first shot.
        Frames(3);

        missle.Fire();
        // This call comes with no frame in between and is refused, so two calls spend one round: 2
        // → 1.
        missle.Fire();
        Assert.Equal(1f, missle.ammoCount);
        Assert.True(flash.enabled);
        // Three frames are enough for the muzzle flash to end.
        Frames(3);
        Assert.False(flash.enabled);
        // Across these two calls, three frames apart, the last round is spent, so ammo ends at 0,
        // which matches the two Shoot entries.
        missle.Fire();
        Frames(3);
        missle.Fire();
        Assert.Equal(0f, missle.ammoCount);
        // Ten frames let the last shot play out before the list of played clips is read.
        Frames(10);
        Assert.Equal(new[] { "Idle", "Shoot", "Idle", "Shoot" }, anim.Played);
    }

    [Fact]
    public void MissleRHitsEnemyUntilPlayHealDiesThenSparks()
    {
        var prefabs = Make("Prefabs");
        // The enemy's box spans y -3.5 to -2.5, so a downward ray from the gun at the origin meets
        // its top face at -2.5.
        var enemy = Target("Enemy", new Vector3(0, -3, 0), "Enemy");
        enemy.Health = 50;
        enemy.diefx = PlayerRig.Child("Die", prefabs, Vector3.zero);
        var wall = Make("Wall", new Vector3(0, -8, 0));
        // The wall is 1 high at y -8, so its top face is at -7.5, below the enemy; the ray reaches
        // it only once the enemy is gone.
        Box(wall, new Vector3(4, 1, 4));
        wall.SetActive(true);
        var gun = Make("Gun");
        gun.AddComponent<AudioSource>();
        gun.AddComponent<Animation>();
        var shot = gun.AddComponent<MissleR>();
        shot.demage = 30;
        shot.blood = PlayerRig.Child("Blood", prefabs, Vector3.zero);
        shot.spark = PlayerRig.Child("Spark", prefabs, Vector3.zero);
        shot.aubi = PlayerRig.Child("Sound", prefabs, Vector3.zero);
        shot.ani = gun;
        shot.muz = PlayerRig.Child("Muzzle", gun, Vector3.zero);
        shot.muz.AddComponent<MeshRenderer>();
        shot.li = PlayerRig.Child("Light", gun, Vector3.zero);
        shot.point1 = gun.transform;
        shot.ra = PlayerRig.Child("Ray", gun, Vector3.zero).transform;
        var laser = shot.laserLineRenderer = gun.AddComponent<LineRenderer>();
        shot.LaserR = true;
        gun.SetActive(true);
        Frames(3);

        // The ray runs down: the enemy bleeds and is hit; ammo goes when the flash ends.
        shot.Fire();
        Assert.Equal(new Vector3(0, -2.5f, 0), GameObject.Find("Blood(Clone)").transform.position);
        // 50 − 30 = 20.
        Assert.Equal(20f, enemy.Health);
        Assert.Equal(new Vector3(0, -2.5f, 0), laser.GetPosition(1));
        // Two frames end the light flash and spend the round, which leaves 19.
        Frames(2);
        Assert.False(shot.li.activeSelf);
        Assert.Equal(19f, shot.ammoCount);

        // PlayHeal at 0 health: death effect, parent gone.
        Frames(3);
        shot.Fire();
        // The destroyed target reads as null only after this frame, because Destroy is deferred.
        Frames(1);
        Assert.True(enemy.gameObject == null);
        Assert.NotNull(GameObject.Find("Die(Clone)"));

        // The laser sight follows the ray to the wall; a shot there sparks.
        Frames(5);
        // The end point is the wall's top face: -8 + 0.5 = -7.5.
        Assert.Equal(new Vector3(0, -7.5f, 0), laser.GetPosition(1));
        shot.Fire();
        // The wall carries no PlayHeal, and a spark appears where the shot hits it.
        Assert.Equal(new Vector3(0, -7.5f, 0), GameObject.Find("Spark(Clone)").transform.position);
    }

    [Fact]
    public void LineRunsToHitPointElseToLast()
    {
        var obj = Make("Laser");
        var line = obj.AddComponent<Line>();
        line.first = line.Li = obj;
        // Last sits 20 ahead on z, so with nothing in the way the line ends there.
        line.last = PlayerRig.Child("Last", obj, new Vector3(0, 0, 20));
        line.FX = PlayerRig.Child("Fx", obj, Vector3.zero);
        var rend = obj.AddComponent<LineRenderer>();
        var wall = Make("Wall", new Vector3(0, 0, 5));
        Box(wall, Vector3.one);
        wall.SetActive(true);
        obj.SetActive(true);
        Frames(1);
        // The wall's box at z 5 is 1 deep, so its near face, and with it the line's end, is at
        // 4.5.
        Assert.Equal(new Vector3(0, 0, 4.5f), rend.GetPosition(1));
        // An inactive collider is not hit by rays, so the end falls back to last.
        wall.SetActive(false);
        Frames(1);
        Assert.Equal(new Vector3(0, 0, 20), rend.GetPosition(1));
    }

    [Fact]
    public void BroadAndBroad1HitTaggedCollidersInRange()
    {
        var enemy = Target("Enemy", new Vector3(0, 0, 2), "Enemy");
        var enemy1 = Target("Enemy1", new Vector3(2, 0, 0), "Enemy1");
        var player = Target("Player", new Vector3(-2, 0, 0), "Player");
        // At distance 8 this body lies outside range 3.
        var far = Target("Far", new Vector3(0, 0, 8), "Enemy");
        var other = Target("Other", new Vector3(0, 0, -2), "Untagged");
        var blast = Make("Blast");
        var broad = blast.AddComponent<Broad>();
        broad.range = 3;
        broad.demage = 10;
        var broad1 = blast.AddComponent<Broad1>();
        broad1.range = 3;
        broad1.demage = 1;
        blast.SetActive(true);
        Frames(1);
        // Far keeps 100, its starting health, so 89 is 100 minus both blasts (10 + 1); Enemy1 and
        // Player lose only Broad1's 1, and the untagged body loses nothing.
        Assert.Equal(new[] { 89f, 99f, 99f, 100f, 100f }, new[] { enemy.Health, enemy1.Health, player.Health, far.Health, other.Health });
    }

    [Fact]
    public void OfsetSwapsTextureAndScrolls()
    {
        var obj = Make("Water");
        var rend = obj.AddComponent<MeshRenderer>();
        var ofset = obj.AddComponent<Ofset>();
        ofset.textures = new[] { new Texture(), new Texture(), new Texture() };
        obj.SetActive(true);
        // At 0.02 s a frame, the two checks fall at 0.4 s and 1.0 s.
        Frames(20);
        Assert.Same(ofset.textures[1], rend.material.mainTexture);
        Frames(30);
        Assert.Same(ofset.textures[0], rend.material.mainTexture);
        Assert.Equal(0.5f, rend.material.GetTextureOffset("_MainTex").x, 3);
    }

    [Fact]
    public void CamFollowKeepsCameraBehindTarget()
    {
        var target = Make("CamF");
        // The target is activated first, so it is already in the scene when the rig starts.
        target.SetActive(true);
        var rig = Make("Rig");
        var camera = PlayerRig.Child("Camera", rig, Vector3.zero);
        rig.AddComponent<CamFollow>().MainCamera = camera;
        rig.SetActive(true);
        // One frame runs start-up before the target moves.
        Frames(1);
        target.transform.position = new Vector3(4, 1, 0);
        Frames(1);
        // The target's position (4, 1, 0) plus (0, 0, -10).
        Assert.Equal(new Vector3(4, 1, -10), camera.transform.position);
    }

    [Fact]
    public void EnemyMovementChasesPlayerAndTestNavMeshRuns()
    {
        Make("Player", new Vector3(0, 0, 10), tag: "Player").SetActive(true);
        var enemy = Make("Enemy");
        enemy.AddComponent<NavMeshAgent>().speed = 5;
        enemy.AddComponent<EnemyMovement>();
        enemy.AddComponent<TestNavMesh>();
        // Fifty frames is one second, and the empty log shows that neither script wrote anything.
        Assert.Equal("", Log(enemy, 50));
        // Speed 5 for one second toward the player at z 10 covers 5 units, checked to one decimal
        // place.
        Assert.Equal(5f, enemy.transform.position.z, 1);
    }

    [Fact]
    public void EnemyCountSpawnsWithinLimitsAndGameOverAtDeath()
    {
        // The rig's controller serves as the player for both the spawner and the game-over
        // manager.
        var rig = new PlayerRig().Activate();
        var prefab = PlayerRig.Child("Grunt", Make("Prefabs"), Vector3.zero);
        prefab.tag = "Enemy";
        var spawner = Make("Spawner");
        var count = spawner.AddComponent<EnemyCount>();
        count.maxcount = 2;
        count.wavecount = 3;
        count.spawnTime = 1;
        count.m_PlayerHealth = rig.Controller;
        count.enemy = prefab;
        count.spawnPoints = new[] { PlayerRig.Child("Point", spawner, new Vector3(0, 0, 5)).transform };
        var anim = spawner.AddComponent<Animator>();
        spawner.AddComponent<GameOverManager>().playerHealth = rig.Controller;
        spawner.SetActive(true);
        // After half a second the first enemy is already out; by 2 s the count stops at maxcount
        // 2.
        Engine.Run(0.5f);
        Assert.Equal(1, Alive());
        Engine.Run(1.5f);
        Assert.Equal(2, Alive());

        // A death frees a place: the third and last of the wave comes, then no more.
        UnityEngine.Object.Destroy(GameObject.Find("Grunt(Clone)"));
        Engine.Run(2);
        // All 3 of the wave have now spawned.
        Assert.Equal(2, Alive());
        UnityEngine.Object.Destroy(GameObject.Find("Grunt(Clone)"));
        Engine.Run(2);
        // With the wave of 3 spent, the freed place stays empty.
        Assert.Equal(1, Alive());

        // The player's death: no more spawns, game over.
        Assert.False(anim.GetTrigger("GameOver"));
        count.wavecount = 1;
        // 100 damage equals the rig's MaxHealth.
        rig.Controller.TakeDamage(100);
        Frames(1);
        Assert.Equal(1, Alive());
        Assert.True(anim.GetTrigger("GameOver"));
    }

    [Fact]
    public void ScoreManagerAndFpsCounterLabels()
    {
        // The score is set before start; the label reads Score: 0 after one frame, so start-up
        // resets it.
        ScoreManager.score = 7;
        var label = Make("Labels");
        var score = label.AddComponent<Text>();
        label.AddComponent<ScoreManager>();
        var fpsLabel = PlayerRig.Child("Fps", label, Vector3.zero);
        var fps = fpsLabel.AddComponent<Text>();
        fpsLabel.AddComponent<VRFPSCounter>();
        label.SetActive(true);
        Frames(1);
        Assert.Equal("Score: 0", score.text);
        ScoreManager.score = 20;
        // Together with the first frame this makes 100 frames of 0.02 s, and the counter is
        // expected to read 1 / 0.02 = 50.
        Frames(99);
        Assert.Equal("Score: 20", score.text);
        Assert.Equal("50 fps", fps.text);

        // F hides the counter.
        Input.SetKey(KeyCode.F, true);
        Frames(1);
        Assert.False(fps.enabled);
    }

    [Fact]
    public void MoveFollowsCameraOnTheGround()
    {
        var player = Make("Player");
        var move = player.AddComponent<Move>();
        move.OculusController = true;
        // Turned round, it still goes where the camera looks.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        move.Cam = PlayerRig.Child("Eye", player, Vector3.zero).transform;
        // The camera looks 30° down and turned 90°, so its forward is (0.866, -0.5, 0) in world
        // space.
        move.Cam.rotation = Quaternion.Euler(30, 90, 0);
        OVRInput.ActiveController = OVRInput.Controller.RTrackedRemote;
        // The stick is pushed fully forward on the remote that is set as active.
        OVRInput.SetAxis(OVRInput.Axis2D.SecondaryThumbstick, new Vector2(0, 1));
        player.SetActive(true);
        Frames(10);
        // x reaches cos 30°, the flat part of the camera's forward, while y stays 0 despite the
        // downward tilt.
        Assert.Equal(0.866f, player.transform.position.x, 3);
        Assert.Equal(0f, player.transform.position.y, 3);
    }

    [Fact]
    public void DisableStartHidesRoomsAndDestroyAnalSwaps()
    {
        // The rooms are created active and outside the manager, so hiding them can only come from
        // the scripts.
        var rooms = new[] { new GameObject("Room1"), new GameObject("Room2") };
        var of = new GameObject("Old");
        var on = new GameObject("New");
        // It starts hidden so that Dest's effect on it can be seen.
        on.SetActive(false);
        var obj = Make("Manager");
        obj.AddComponent<DisableStart>().room = rooms;
        var swap = obj.AddComponent<DestroyAnal>();
        swap.of = of;
        swap.on = on;
        obj.SetActive(true);
        Frames(1);
        Assert.False(rooms[0].activeSelf || rooms[1].activeSelf);
        // Dest shows the new object at once, but the old one is gone only after the next frame,
        // because Destroy is deferred.
        swap.Dest();
        Assert.True(on.activeSelf);
        Frames(1);
        Assert.True(of == null);
    }

    [Fact]
    public void ControlDisableObjectsTogglesGroupSkippingDestroyed()
    {
        var body = Make("Body");
        var control = body.AddComponent<ControlDisableObjectsWhichAnimation>();
        var mesh = body.AddComponent<MeshRenderer>();
        var box = Box(body, Vector3.one);
        var gone = new GameObject("Gone");
        var part = new GameObject("Part");
        control.MeshRendererObjects.Add(mesh);
        control.ObjectsWhichCanDisable.AddRange(new[] { gone, part });
        control.BoxColliderInObjects.Add(box);
        body.SetActive(true);
        // It is destroyed before the first frame, so the list keeps a dead reference that both
        // calls must pass over.
        UnityEngine.Object.Destroy(gone);
        Frames(1);

        control.DisableObjects();
        // One call switches off the renderer, the collider and the live object together.
        Assert.False(mesh.enabled || box.enabled || part.activeSelf);
        control.EnableObjects();
        Assert.True(mesh.enabled && box.enabled && part.activeSelf);
    }
}
