// Shared by the tests: a fresh scene for each test, and the player's rig joined as a scene joins it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    /// <summary>
    /// Tests run one at a time, as set for the assembly, because Engine's state is shared; xUnit
    /// builds a new instance for each test, so Reset clears the world and scene list before every
    /// test.
    /// </summary>
    protected SceneTest()
    {
        Engine.Reset();
    }

    // A new object, inactive while it is wired, under parent if one is given.
    protected static GameObject Make(string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged")
    {
        // The object starts inactive so that every component the caller adds is set up before any
        // of them runs; the caller then activates it.
        var obj = new GameObject(name) { tag = tag };
        obj.SetActive(false);
        if (parent != null)
        {
            // The parent is set before the position, so the given position is in world space
            // whether or not there is a parent.
            obj.transform.parent = parent.transform;
        }
        obj.transform.position = position;
        return obj;
    }

    protected static BoxCollider Box(GameObject obj, Vector3 size, bool trigger = false)
    {
        // The collider is returned so a test can toggle it, as the ControlDisable test does.
        var box = obj.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each Step is one engine frame, whereas Log runs a span of time.
            Engine.Step();
        }
    }
}

// The player with its controller, death sequence, pointer and two guns, as the game's scenes hold it.
public class PlayerRig
{
    public GameObject Player, Eye, Rooms, PauseMenu, UiDeath, ButtonContinue, Prefabs, BulletPrefab, Music;
    public PlayerController Controller;
    public DeathPlayer Death;
    public InteractManager Interact;
    public RocketLounch Gun;
    public OVRScreenFade Fade;

    public PlayerRig()
    {
        // The player stays inactive while it is wired, like Make's objects, and Activate switches
        // it on.
        Player = new GameObject("Player") { tag = "Player" };
        Player.SetActive(false);
        var collider = Player.AddComponent<BoxCollider>();
        collider.size = new Vector3(1, 2, 1);
        // A 1×2×1 box raised by 1 spans y 0 to 2, which puts the feet at the object's origin,
        // below the eye at 1.5.
        collider.center = new Vector3(0, 1, 0);
        Eye = Child("CenterEye", Player, new Vector3(0, 1.5f, 0));
        Fade = Eye.AddComponent<OVRScreenFade>();
        Fade.fadeTime = 0.2f;
        Rooms = new GameObject("Rooms");
        Music = new GameObject("Music");
        Music.AddComponent<AudioSource>();
        Prefabs = new GameObject("Prefabs");
        // Kept inactive so the templates under it never run as live scene objects.
        Prefabs.SetActive(false);
        BulletPrefab = Child("Bullet", Prefabs, Vector3.zero);
        // on Ignore Raycast, so the pointer sees past it
        BulletPrefab.layer = 2;
        var bullet = BulletPrefab.AddComponent<Bullet>();
        bullet.thisbody = BulletPrefab;
        bullet.diefx = Child("HitFx", Prefabs, Vector3.zero);
        bullet.Audio = Child("BulletAudio", BulletPrefab, Vector3.zero).AddComponent<AudioSource>();
        BulletPrefab.AddComponent<Rigidbody>();
        var bulletCollider = BulletPrefab.AddComponent<BoxCollider>();
        bulletCollider.size = new Vector3(0.2f, 0.2f, 0.2f);
        // As a trigger, the bullet reports overlaps instead of colliding solidly.
        bulletCollider.isTrigger = true;

        var menus = new GameObject("Menus");
        PauseMenu = Child("PauseMenu", menus, Vector3.zero);
        PauseMenu.SetActive(false);
        UiDeath = Child("UiDeath", menus, Vector3.zero);
        UiDeath.SetActive(false);
        // The button sits under UiDeath, so it shows only when that menu does.
        ButtonContinue = Child("Continue", UiDeath, Vector3.zero);

        Controller = Player.AddComponent<PlayerController>();
        Controller.audidemag = Player.AddComponent<AudioSource>();
        Controller.takeup = Player.AddComponent<AudioSource>();
        Controller.MaxHealth = 100;
        Controller.TextHealth = Child("TextHealth", Eye, Vector3.zero).AddComponent<Text>();
        Controller.TextScore = Child("TextScore", Eye, Vector3.zero).AddComponent<Text>();
        Controller.DamageImage = Child("DamageImage", Eye, Vector3.zero).AddComponent<Image>();
        // Alpha 0, so the damage overlay starts invisible.
        Controller.DamageImage.color = new Color(1, 0, 0, 0);
        Controller.CountNeedScoreToResurection = 100;
        Controller.StartPoint = Child("StartPoint", Rooms, new Vector3(0, 0, -5)).transform;
        Controller.m_OVRScreenFade = Fade;
        Controller.PauseMenu = PauseMenu;
        Controller.Rooms = Rooms;
        Controller.CurrentMusic = Music;
        // One component on the player, which Death receives below, so both scripts toggle the same
        // objects.
        Controller.m_ControlDisableObjectsWhichAnimation = Player.AddComponent<ControlDisableObjectsWhichAnimation>();

        Death = Player.AddComponent<DeathPlayer>();
        Death.UiDeath = UiDeath;
        Death.ButtonContinue = ButtonContinue;
        Death.Rooms = Rooms;
        Death.m_OVRScreenFade = Fade;
        Death.SpeedSlowMoushenActivate = 2;
        Death.m_ControlDisableObjectsWhichAnimation = Controller.m_ControlDisableObjectsWhichAnimation;

        var hand = Child("Interact", Eye, Vector3.zero);
        Interact = hand.AddComponent<InteractManager>();
        Controller.m_InteractManager = Interact;
        Interact.Player = Player;
        Interact.Pointer = Child("Pointer", hand, Vector3.zero).transform;
        Interact.RangeWeapon = 10;
        Interact.LineTeleport = hand.AddComponent<LineRenderer>();
        Interact.PointStartLine = hand.transform;
        Interact.CursorTime = Child("CursorTime", hand, Vector3.zero).AddComponent<MeshRenderer>();
        Interact.NeedTimeWait = 0.5f;
        // Several anchors point at Player or Eye because the rig has no separate hands or tracked
        // controller.
        Interact.PointMagnit = Player.transform;
        Interact.CenterEyeAnchor = Eye.transform;
        Interact.LeftHand = Eye.transform;
        Interact.ObjectsNeedWeapon = Child("Weapons", Eye, Vector3.zero).transform;
        Interact.PointPositionWeaponIfNoneController = Eye.transform;
        for (int i = 0; i < 2; i++)
        {
            var weapon = Child("Weapon" + i, Interact.ObjectsNeedWeapon.gameObject, Vector3.zero);
            // Only Weapon0 starts active, and it becomes both CurrentWeapon and Gun.
            weapon.SetActive(i == 0);
            var gun = weapon.AddComponent<RocketLounch>();
            gun.BulletPrefab = BulletPrefab;
            // The fire point sits half a unit ahead of the weapon along local z.
            gun.PointFire = Child("PointFire", weapon, new Vector3(0, 0, 0.5f)).transform;
            Interact.Weapons.Add(weapon);
        }
        Interact.CurrentWeapon = Interact.Weapons[0];
        Gun = Interact.Weapons[0].GetComponent<RocketLounch>();
    }

    // Wired: the player joins the scene.
    public PlayerRig Activate()
    {
        // Switching the root on starts every script on the player and under it at once.
        Player.SetActive(true);
        return this;
    }

    public static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        // The child is active itself but is live only when its parent is.
        var obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        // Setting the parent keeps the world position, so localPosition is set afterwards to place
        // the child relative to its parent.
        obj.transform.localPosition = localPosition;
        return obj;
    }
}
