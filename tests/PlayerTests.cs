// The player, the pointer and the menus, through InteractManager and PlayerController.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    /// <summary>
    /// Shorthand for the primary index trigger, the fire and grab button throughout these tests.
    /// </summary>
    const OVRInput.Button Trigger = OVRInput.Button.PrimaryIndexTrigger;

    // A melee enemy walking at the player, as a room's pool lets it out.
    static EnemyAI Enemy(PlayerRig rig, Vector3 position)
    {
        // Unlike the room enemy, it is tagged and activated here and keeps its Animator on itself.
        // It sets no Damage and adds an ObjectRenderer child that pausing hides.
        var enemy = Make("Enemy", position, tag: "Enemy");
        Box(enemy, new Vector3(1, 4, 1));
        var ai = enemy.AddComponent<EnemyAI>();
        ai.MaxHealth = 100;
        ai.Player = rig.Player.transform;
        ai.CountScoreForMurder = 10;
        ai.Agent = enemy.AddComponent<NavMeshAgent>();
        ai.Obstacle = enemy.AddComponent<NavMeshObstacle>();
        ai.AnimatorEnemy = enemy.AddComponent<Animator>();
        ai.FxDeath = PlayerRig.Child("FxDeath", enemy, Vector3.zero);
        // ReturnFxToParent is added without a Parent.
        ai.FxDeath.AddComponent<ReturnFxToParent>();
        ai.ObjectRenderer = PlayerRig.Child("Body", enemy, Vector3.zero);
        enemy.SetActive(true);
        return ai;
    }

    // An object the pointer meets z units ahead of the eye, still inactive.
    static GameObject Target(string tag, float z = 5)
    {
        // Named and tagged with the same string. Eye height 1.5 puts it on the line the pointer
        // starts from at (0, 1.5, 0).
        var obj = Make(tag, new Vector3(0, 1.5f, z), tag: tag);
        Box(obj, Vector3.one);
        return obj;
    }

    // A button of the pause menu, at z on the line of sight.
    static UiButton MenuButton(PlayerRig rig, string name, float z)
    {
        // A child of the pause menu, so it is reachable only while that menu is shown. It turns
        // yellow on hover and white otherwise.
        var obj = Make(name, new Vector3(0, 1.5f, z), rig.PauseMenu, "UiButton");
        Box(obj, Vector3.one);
        var button = obj.AddComponent<UiButton>();
        button.ChangeColorIfSelect = true;
        button.ColorChange = Color.yellow;
        button.UiText = obj.AddComponent<Text>();
        obj.SetActive(true);
        return button;
    }

    /// <summary>
    /// Presses a button for the given frames, then releases it and waits two frames for the release
    /// to be handled.
    /// </summary>
    static void Hold(OVRInput.Button button, int frames = 1)
    {
        OVRInput.SetButton(button, true);
        Frames(frames);
        OVRInput.SetButton(button, false);
        Frames(2);
    }

    /// <summary>
    /// A one-frame left mouse click, then two frames.
    /// </summary>
    static void Click()
    {
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
        Frames(2);
    }

    /// <summary>
    /// Key down for one frame, then one frame up.
    /// </summary>
    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames(1);
        Input.SetKey(key, false);
        Frames(1);
    }

    /// <summary>
    /// Compares positions to within 0.01 units, used where a position results from movement.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b) < 0.01f;
    }

    [Fact]
    public void TriggerHeldOnEnemyFiresBulletThatDamagesIt()
    {
        var rig = new PlayerRig().Activate();
        // Enemy 6 units ahead on the line of sight.
        var enemy = Enemy(rig, new Vector3(0, 0, 6)).gameObject;
        Frames(10);

        OVRInput.SetButton(Trigger, true);
        Frames(1);
        OVRInput.SetButton(Trigger, false);
        // The shot is taken on the press frame: ammo goes from 10 to 9.
        Assert.Equal(9, rig.Gun.CurrentAmmo);
        Frames(30);

        // One bullet kills the 100-health enemy and scores 10. The bullet removes itself and
        // leaves a hit effect.
        Assert.False(enemy.activeSelf);
        Assert.Equal(10, rig.Controller.CurrentScore);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Assert.NotNull(GameObject.Find("HitFx(Clone)"));
    }

    [Fact]
    public void MouseOnRocketFiresOncePerReloadWhileAmmoLasts()
    {
        var rig = new PlayerRig();
        // Ammo and TimeReload are set before Activate, so the gun starts with them.
        rig.Gun.CurrentAmmo = 2;
        rig.Gun.TimeReload = 0.2f;
        rig.Activate();
        // A RocketAssault 9 units ahead. Hovering alone fires nothing.
        Target("RocketAssault", 9).SetActive(true);
        Frames(10);
        Assert.Equal(2, rig.Gun.CurrentAmmo);

        // The first bullet is still on its way when the second is due.
        Input.SetMouseButton(0, true);
        Frames(1);
        // The held button fires on the first frame (2 → 1). The next shot waits for the 0.2 s
        // TimeReload: not within 9 frames, but by 12.
        Assert.Equal(1, rig.Gun.CurrentAmmo);
        Frames(8);
        Assert.Equal(1, rig.Gun.CurrentAmmo);
        Frames(3);
        Assert.Equal(0, rig.Gun.CurrentAmmo);
        // With no ammo left, the held button fires nothing more and ammo does not go below 0.
        Frames(50);
        Assert.Equal(0, rig.Gun.CurrentAmmo);
        Assert.NotNull(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void PickupsFlyInOnceAndBoxesPayOnce()
    {
        var rig = new PlayerRig().Activate();
        Frames(10);
        // Health is cut from 100 to 50 so the health pickup's cap can be seen.
        rig.Controller.TakeDamage(50);

        var ammoBox = Target("Box");
        var box = ammoBox.AddComponent<Box>();
        box.CountValue = 4;
        ammoBox.SetActive(true);
        // Two clicks on the ammo box pay its 4 only once: 10 + 4 = 14, and box.open is set.
        Click();
        Click();
        Assert.True(box.open);
        Assert.Equal(14, rig.Gun.CurrentAmmo);
        // Hidden so the next target, at the same spot, is the one the pointer meets.
        ammoBox.SetActive(false);

        var ammo = Target("Ammo");
        ammo.AddComponent<AmmoObject>().CountAmmo = 25;
        ammo.SetActive(true);
        // Held 40 frames while the pickup flies in. 14 + 25 = 39 is capped to 30, and the pickup
        // is destroyed.
        Hold(Trigger, 40);
        Assert.Equal(30, rig.Gun.CurrentAmmo);
        Assert.True(ammo == null);

        var health = Target("Health");
        health.AddComponent<HealthObject>().CountHealth = 80;
        health.SetActive(true);
        // 50 + 80 = 130 is capped to 100, in the value and the text.
        Hold(Trigger, 40);
        Assert.Equal(100, rig.Controller.CurrentHealth);
        Assert.Equal("100", rig.Controller.TextHealth.text);
        Assert.True(health == null);

        // 70 health before the health box. Two presses pay its 20 once, to 90, and leave ammo at
        // 30.
        rig.Controller.TakeDamage(30);
        var healthBox = Target("Box");
        var aid = healthBox.AddComponent<Box>();
        aid.TypeBoxDrop = global::Box.TypeBox.Health;
        aid.CountValue = 20;
        healthBox.SetActive(true);
        Hold(Trigger);
        Hold(Trigger);
        Assert.Equal(90, rig.Controller.CurrentHealth);
        Assert.Equal(30, rig.Gun.CurrentAmmo);
        // One pickup sound per pickup collected: ammo box, ammo, health, health box.
        Assert.Equal(4, rig.Controller.takeup.PlayCount);
    }

    /// <summary>
    /// A Text target is destroyed by a mouse click. A Joyst ignores the click and fires Activate
    /// once for the secondary index trigger.
    /// </summary>
    [Fact]
    public void TextClosesOnClickAndLeverOnTriggerOnly()
    {
        var rig = new PlayerRig().Activate();
        var text = Target("Text");
        text.SetActive(true);
        Frames(10);
        Click();
        Assert.True(text == null);

        var lever = Target("Joyst");
        int pulls = 0;
        lever.AddComponent<Joyst>().Activate.AddListener(() => pulls++);
        lever.SetActive(true);
        Click();
        Assert.Equal(0, pulls);
        // The secondary trigger, not the primary one, pulls the lever.
        Hold(OVRInput.Button.SecondaryIndexTrigger, 5);
        Assert.Equal(1, pulls);
    }

    /// <summary>
    /// The lock accepts three clicks only with every key in the ZoneAllow zone, and then opens the
    /// door, the holo and the teleport. The teleport then either moves the player to the next room
    /// under a fade or loads Level2, per the argument.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void KeySequenceOpensDoorTeleportAndHolo(bool nextScene)
    {
        var rig = new PlayerRig().Activate();
        var lockObject = Target("LockObject");
        var control = lockObject.AddComponent<ControlInteractiveObjects>();
        var animator = lockObject.AddComponent<Animator>();
        control.BlockIcon = PlayerRig.Child("BlockIcon", lockObject, Vector3.zero);
        // Keys inside this ZoneAllow box count; a key outside it makes the sequence reset.
        var zone = Make("Zone", new Vector3(20, 0, 0), tag: "ZoneAllow");
        Box(zone, new Vector3(2, 2, 2), true);
        zone.SetActive(true);
        // Parallel arrays of three. After success every KeysTrue mark is shown.
        control.Keys = new Key[3];
        control.KeysTrue = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The third key is out of the zone at first.
            var key = Make("Key" + i, new Vector3(i == 2 ? 30 : 20, 0, 0));
            Box(key, new Vector3(0.2f, 0.2f, 0.2f));
            control.Keys[i] = key.AddComponent<Key>();
            control.Keys[i].Rend = key.AddComponent<MeshRenderer>();
            control.KeysTrue[i] = Make("KeyTrue" + i).transform;
        }
        control.Dor = Make("Door");
        control.Dor.AddComponent<DoorVert>();
        control.Dor.SetActive(true);
        control.Holo = Make("Holo");
        var holo = control.Holo.AddComponent<Animation>();
        var port = Make("Teleport", new Vector3(-20, 0, 0));
        Box(port, new Vector3(2, 2, 2), true);
        control.TeleportNextRoom = port;
        var next = Make("NextRoom");
        if (nextScene)
        {
            port.AddComponent<TeleportNextScene>().NameNextScene = "Level2";
            // Registers a Level2 scene whose load creates a marker object the test can find.
            Engine.Scenes.Add(("Level2", () => new GameObject("Level2Marker")));
        }
        else
        {
            var teleport = port.AddComponent<TeleportNextRoom>();
            // Teleports to (50,0,0) and shows NextRoom.
            teleport.PointTeleport = Make("Point", new Vector3(50, 0, 0)).transform;
            teleport.NextRoom = next;
        }
        port.SetActive(true);
        lockObject.SetActive(true);
        Frames(10);

        // Closed: the player walks through it.
        rig.Player.transform.position = port.transform.position;
        Frames(3);
        rig.Player.transform.position = Vector3.zero;
        Frames(3);
        // While locked, the teleport does nothing: input stays enabled and the active scene name
        // is still empty.
        Assert.True(rig.Interact.enabled);
        Assert.Equal("", SceneManager.GetActiveScene().name);

        // Unblocked directly rather than by a room finishing.
        control.Unblock();
        Frames(2);
        Click();
        Click();
        Click();
        // Key 2 sits at x = 30, out of the zone, so three clicks end in a reset. The count is back
        // at 0, keys 1 and 2 are red, and mark 0 is hidden.
        Assert.Equal(0, control.NumberCurrentActiveKey);
        Assert.Equal(Color.red, control.Keys[1].Rend.material.color);
        Assert.Equal(Color.red, control.Keys[2].Rend.material.color);
        Assert.False(control.KeysTrue[0].gameObject.activeSelf);

        // A key hidden in the zone by the reset is out of it once moved away.
        control.Keys[1].transform.position = new Vector3(30, 0, 0);
        Click();
        Click();
        Assert.Equal(0, control.NumberCurrentActiveKey);

        // With all three keys in the zone, the three clicks succeed.
        control.Keys[1].transform.position = zone.transform.position;
        control.Keys[2].transform.position = zone.transform.position;
        Click();
        Click();
        Click();
        Assert.All(control.KeysTrue, mark => Assert.True(mark.gameObject.activeSelf));
        // Success plays the "HoloScreenoff" clip and clears the Animator's Play flag.
        Assert.Equal(new[] { "HoloScreenoff" }, holo.Played);
        Assert.False(animator.GetBool("Play"));
        // Four seconds of play raise the DoorVert door to y = 3, compared to three decimals.
        Engine.Run(4);
        Assert.Equal(3, control.Dor.transform.position.y, 3);

        // Now open, the teleport reacts to the player entering it.
        rig.Player.transform.position = port.transform.position;
        Frames(2);
        if (nextScene)
        {
            // Level2 becomes the active scene, and the old player is destroyed with the old scene.
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("Level2Marker"));
            Assert.True(rig.Player == null);
            return;
        }
        // Input is off while the fade darkens. 0.3 s later the next room is on and the player is
        // at the point. 1.2 s after that the fade is clear and input is back.
        Assert.False(rig.Interact.enabled);
        Assert.True(rig.Fade.currentAlpha > 0);
        Engine.Run(0.3f);
        Assert.True(next.activeSelf);
        Assert.True(Near(new Vector3(50, 0, 0), rig.Player.transform.position));
        Engine.Run(1.2f);
        Assert.True(rig.Interact.enabled);
        Assert.Equal(0, rig.Fade.currentAlpha);
    }

    /// <summary>
    /// A PortPoint or PortPointRotate object shows an arc from the eye to its Target child. Holding
    /// the trigger long enough moves the player there, and only the Rotate tag also copies the
    /// target's rotation.
    /// </summary>
    [Theory]
    [InlineData("PortPoint")]
    [InlineData("PortPointRotate")]
    public void HoldOnPortPointMovesThePlayerAlongTheArc(string tag)
    {
        var rig = new PlayerRig();
        // Twelve points, set before Activate, so the arc's indices run from 0 to 11.
        rig.Interact.CountPointInLine = 12;
        rig.Activate();
        var port = Make(tag, new Vector3(0, 0, 6), tag: tag);
        Box(port, new Vector3(1, 4, 1));
        // A Target at local (0,0,−2) from the port at z = 6 sits at world (0,0,4), turned 90°
        // about y.
        var target = PlayerRig.Child("Target", port, new Vector3(0, 0, -2)).transform;
        target.localRotation = Quaternion.Euler(0, 90, 0);
        port.SetActive(true);
        Frames(10);
        var line = rig.Interact.LineTeleport;
        Assert.True(line.enabled);
        Assert.True(rig.Interact.CursorTime.gameObject.activeSelf);
        // The arc starts at the eye (0,1.5,0) and ends at the target (0,0,4). Its index 6 is at
        // (0,1.875,2), higher than either end.
        Assert.True(Near(new Vector3(0, 1.5f, 0), line.GetPosition(0)));
        Assert.True(Near(new Vector3(0, 1.875f, 2), line.GetPosition(6)));
        Assert.True(Near(new Vector3(0, 0, 4), line.GetPosition(11)));

        // Released before NeedTimeWait: no move, and the timer starts over.
        Hold(Trigger, 15);
        Frames(30);
        Hold(Trigger, 15);
        Assert.True(Near(Vector3.zero, rig.Player.transform.position));

        // A 30-frame hold is long enough: the player lands on the target at (0,0,4).
        Hold(Trigger, 30);
        Assert.True(Near(new Vector3(0, 0, 4), rig.Player.transform.position));
        Assert.Equal(tag == "PortPointRotate", rig.Player.transform.rotation == target.rotation);
    }

    /// <summary>
    /// DpadRight and DpadLeft turn the player in 90° steps and raise eventSwipe. Touchpad swipes do
    /// the same only when CompUsing is set.
    /// </summary>
    [Fact]
    public void DpadAndSwipesTurnThePlayer()
    {
        var rig = new PlayerRig();
        int swipes = 0;
        // The listener is added before Activate, so it is in place from the start.
        rig.Interact.gameObject.AddComponent<EventSwipeCamera>().eventSwipe.AddListener(() => swipes++);
        rig.Activate();
        Frames(10);

        // Held two frames, it turns once.
        Hold(OVRInput.Button.DpadRight, 2);
        Assert.True(rig.Player.transform.rotation == Quaternion.Euler(0, 90, 0));
        Hold(OVRInput.Button.DpadLeft);
        Assert.True(rig.Player.transform.rotation == Quaternion.identity);
        // Each dpad turn raised one swipe event.
        Assert.Equal(2, swipes);

        // Swipes count only with CompUsing.
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Right);
        // Without CompUsing, the touchpad swipe neither turns nor counts.
        Assert.True(rig.Player.transform.rotation == Quaternion.identity);
        rig.Interact.CompUsing = true;
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Left);
        Assert.True(rig.Player.transform.rotation == Quaternion.Euler(0, -90, 0));
        Assert.Equal(3, swipes);
    }

    /// <summary>
    /// With three weapons, Q, DpadUp and touchpad Up step forward, and E, DpadDown and touchpad
    /// Down step back, wrapping at both ends. BlockSwapWeapon stops all six.
    /// </summary>
    [Fact]
    public void WeaponsCycleWithWrapAroundUnlessBlocked()
    {
        var rig = new PlayerRig();
        // A third weapon under ObjectsNeedWeapon, hidden and added before Activate, so the list
        // has three from the start.
        var third = PlayerRig.Child("Weapon2", rig.Interact.ObjectsNeedWeapon.gameObject, Vector3.zero);
        third.SetActive(false);
        third.AddComponent<RocketLounch>();
        rig.Interact.Weapons.Add(third);
        rig.Activate();
        Frames(10);
        var weapons = rig.Interact.Weapons;
        // Checks that the given index is current and is the only active weapon of the three.
        void Expect(int index)
        {
            Assert.Same(weapons[index], rig.Interact.CurrentWeapon);
            Assert.Equal(new[] { index }, Enumerable.Range(0, 3).Where(i => weapons[i].activeSelf));
        }

        // Starting at 0: Q → 1, DpadUp held 2 frames → 2 once, Q wraps to 0, E wraps back to 2,
        // DpadDown → 1.
        Press(KeyCode.Q);
        Expect(1);
        Hold(OVRInput.Button.DpadUp, 2);
        Expect(2);
        Press(KeyCode.Q);
        Expect(0);
        Press(KeyCode.E);
        Expect(2);
        Hold(OVRInput.Button.DpadDown);
        Expect(1);
        rig.Interact.CompUsing = true;
        // With CompUsing, two Up swipes go 1 → 2 → 0, and Down wraps 0 → 2.
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Up);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Up);
        Expect(0);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Down);
        Expect(2);

        // With swapping blocked, every input leaves weapon 2 current.
        rig.Interact.BlockSwapWeapon = true;
        Hold(OVRInput.Button.DpadUp);
        Press(KeyCode.Q);
        Press(KeyCode.E);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Up);
        OVRTouchpad.Raise(OVRTouchpad.TouchEvent.Down);
        Expect(2);
    }

    /// <summary>
    /// P or Back toggles pause. Time, audio, rooms, enemy bodies and listed animated objects stop
    /// or hide, and come back on continue.
    /// </summary>
    [Fact]
    public void BackOrPPausesAndContinues()
    {
        var rig = new PlayerRig();
        var animated = new GameObject("Animated");
        // Added before Activate to the list that pausing hides.
        rig.Controller.m_ControlDisableObjectsWhichAnimation.ObjectsWhichCanDisable.Add(animated);
        rig.Activate();
        var enemy = Enemy(rig, new Vector3(0, 0, 8));
        Frames(10);

        Press(KeyCode.P);
        var paused = Time.time;
        Frames(10);
        // Time.time stays put over 10 frames because timeScale is 0.
        Assert.Equal(paused, Time.time);
        Assert.True(rig.PauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.False(rig.Rooms.activeSelf);
        Assert.False(enemy.ObjectRenderer.activeSelf);
        Assert.False(animated.activeSelf);

        // Back resumes everything the pause hid or stopped.
        Hold(OVRInput.Button.Back);
        Assert.False(rig.PauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.True(rig.Rooms.activeSelf);
        Assert.True(enemy.ObjectRenderer.activeSelf);
        Assert.True(animated.activeSelf);

        // Continue from the menu's button: the next P pauses again.
        Press(KeyCode.P);
        // Continuing through CallContinue leaves the pause state consistent, so one P is enough to
        // pause again.
        rig.Controller.CallContinue();
        Press(KeyCode.P);
        Assert.True(rig.PauseMenu.activeSelf);
    }

    /// <summary>
    /// StartNewGame, hovered, takes the player to the tutorial. Then the pause menu's buttons
    /// highlight by what the pointer hits, and Quit's click quits and unpauses.
    /// </summary>
    [Fact]
    public void MenuButtonsHighlightStartTheTutorialAndQuit()
    {
        var rig = new PlayerRig().Activate();
        // 4 units ahead, so the pointer rests on it and it shows yellow.
        var start = Target("StartNewGame", 4);
        var startButton = start.AddComponent<StartNewGame>();
        startButton.ChangeColorIfSelect = true;
        startButton.ColorChange = Color.yellow;
        startButton.UiText = start.AddComponent<Text>();
        startButton.m_PlayerController = rig.Controller;
        startButton.PointTeleport = Make("TutorialPoint", new Vector3(0, 0, -20)).transform;
        startButton.TutorialRoom = Make("Tutorial");
        startButton.EffectTeleport = Make("Effect");
        start.SetActive(true);
        var quit = MenuButton(rig, "Quit", -16);
        var next = MenuButton(rig, "Continue", -15);
        quit.Activate.AddListener(rig.Controller.CallQuit);
        Frames(10);
        Assert.Equal(Color.yellow, startButton.UiText.color);

        Hold(Trigger);
        // 0.3 s after the press, the tutorial room and effect are on and the player is at
        // (0,0,−20).
        Engine.Run(0.3f);
        Assert.True(startButton.TutorialRoom.activeSelf);
        Assert.True(startButton.EffectTeleport.activeSelf);
        Assert.True(Near(new Vector3(0, 0, -20), rig.Player.transform.position));
        Engine.Run(1);
        // After the move the pointer is off the button, which returns to white.
        Assert.Equal(Color.white, startButton.UiText.color);

        // In the pause menu: hover, onto the next button, off the menu, back, click.
        Press(KeyCode.P);
        Frames(1);
        Assert.Equal(Color.yellow, quit.UiText.color);
        // With Quit's collider off, the pointer passes through to Continue.
        quit.GetComponent<BoxCollider>().enabled = false;
        Frames(1);
        Assert.Equal(Color.white, quit.UiText.color);
        Assert.Equal(Color.yellow, next.UiText.color);
        // Hiding Continue leaves nothing under the pointer, so it goes white as well.
        next.gameObject.SetActive(false);
        Frames(1);
        Assert.Equal(Color.white, next.UiText.color);
        quit.GetComponent<BoxCollider>().enabled = true;
        Frames(1);
        Assert.Equal(Color.yellow, quit.UiText.color);
        Assert.False(Engine.QuitRequested);
        // Clicking the hovered Quit runs CallQuit through its Activate listener. Then the menu
        // closes and time and audio resume.
        Click();
        Assert.True(Engine.QuitRequested);
        Assert.False(rig.PauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    /// <summary>
    /// Health and score texts follow each change at once, and damage flashes the DamageImage red.
    /// </summary>
    [Fact]
    public void DamageShowsHealthFlashAndScore()
    {
        var rig = new PlayerRig().Activate();
        Frames(1);
        Assert.Equal("100", rig.Controller.TextHealth.text);
        Assert.Equal("NRG: 0", rig.Controller.TextScore.text);

        rig.Controller.TakeDamage(30);
        // The text changes within the same call. The red flash shows on the next frame and fades
        // below 0.01 alpha within 60 frames.
        Assert.Equal("70", rig.Controller.TextHealth.text);
        Frames(1);
        Assert.Equal(new Color(1, 0, 0, 1), rig.Controller.DamageImage.color);
        Frames(60);
        Assert.True(rig.Controller.DamageImage.color.a < 0.01f);

        rig.Controller.TakeScore(15);
        Assert.Equal("NRG: 15", rig.Controller.TextScore.text);
        // 500 damage clamps health at 0, not below. Each TakeDamage played the damage sound, twice
        // in all.
        rig.Controller.TakeDamage(500);
        Assert.Equal(0, rig.Controller.CurrentHealth);
        Assert.Equal("0", rig.Controller.TextHealth.text);
        Assert.Equal(2, rig.Controller.audidemag.PlayCount);
    }

    /// <summary>
    /// Death fades to black and shows the death UI. With 50 score Resurrection does nothing and a
    /// restart is needed. With 120, 100 is spent and the player comes back at the last room point
    /// with 1 health, full ammo and 20 score.
    /// </summary>
    [Theory]
    [InlineData(50)]
    [InlineData(120)]
    [InlineData(120, false)]
    public void DeathOffersResurrectionOnlyWithEnoughScore(int score, bool scoreText = true)
    {
        PlayerRig rig = null;
        // The rig is built by a scene factory, so RestartScene rebuilds it and the test sees the
        // new one through rig.
        Engine.Scenes.Add(("Level", () => rig = new PlayerRig().Activate()));
        SceneManager.LoadScene("Level");
        Frames(10);
        var first = rig;
        // A finished room teleport moves the resurrection point.
        rig.Controller.TeleportNextRoom(Make("RoomPoint", new Vector3(30, 0, 0)).transform, Make("Room2"), null, null);
        Engine.Run(1.5f);
        rig.Controller.Teleport(new Vector3(5, 0, 5));
        rig.Controller.TakeScore(score);
        rig.Gun.CurrentAmmo = 0;

        // 100 damage kills, and the fade is tracked to its peak over 150 frames.
        rig.Controller.TakeDamage(100);
        float dark = 0;
        for (int i = 0; i < 150; i++)
        {
            Frames(1);
            dark = System.Math.Max(dark, rig.Fade.currentAlpha);
        }
        Assert.Equal(1, dark);
        Assert.True(rig.UiDeath.activeSelf);
        // The continue button shows only with at least 100 score.
        Assert.Equal(score >= 100, rig.ButtonContinue.activeSelf);
        Assert.False(rig.Rooms.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);

        // The score text is optional, as TakeScore treats it.
        if (!scoreText)
        {
            rig.Controller.TextScore = null;
        }
        rig.Controller.Resurrection();
        if (score < 100)
        {
            // Below 100 score, Resurrection changes nothing: health stays 0 and time stays
            // stopped.
            Assert.Equal(0, rig.Controller.CurrentHealth);
            Assert.Equal(0, Time.timeScale);
            // RestartScene reloads the scene: the old player is gone and a new rig is built, with
            // 100 health and time and audio running.
            rig.Controller.RestartScene();
            Frames(2);
            Assert.True(first.Player == null);
            Assert.NotSame(first, rig);
            Assert.Equal(100, rig.Controller.CurrentHealth);
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);
            return;
        }
        // 120 − 100 leaves 20 score. Without a score text the call still completes.
        Assert.Equal(scoreText ? "NRG: 20" : null, rig.Controller.TextScore?.text);
        Assert.Equal("1", rig.Controller.TextHealth.text);
        Assert.Equal(30, rig.Gun.CurrentAmmo);
        // Back at the room point (30,0,0), not where the player died.
        Assert.True(Near(new Vector3(30, 0, 0), rig.Player.transform.position));
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        // After 0.8 s the death UI hides, rooms show, music plays once and the fade is clear.
        Engine.Run(0.8f);
        Assert.False(rig.UiDeath.activeSelf);
        Assert.True(rig.Rooms.activeSelf);
        Assert.Equal(1, rig.Music.GetComponent<AudioSource>().PlayCount);
        Assert.Equal(0, rig.Fade.currentAlpha);
    }
}
