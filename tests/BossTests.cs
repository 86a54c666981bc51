// The boss fight: IntroBoss, and BossAssault with its cannons, rockets, weak points and fatality.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using S = BossAssault.StateBoss;

/// <summary>
/// xUnit builds a new instance for each test, so every test starts from the rig the constructor
/// wires and changes only the timings it needs before Boss.SetActive(true).
/// </summary>
public class BossTests : SceneTest
{
    PlayerRig Rig;
    GameObject Boss, Text, Mesh, Part, Question, DeathFx;
    BossAssault Ai;
    CapsuleCollider Capsule;
    FatalityController Fatality;
    /// <summary>
    /// The array sizes match the constructor loops: four weak points, one per weapon type; three
    /// stand zones; and four rockets, split three left and one right.
    /// </summary>
    PointDamageBoss[] Weak = new PointDamageBoss[4];
    Transform[] Points = new Transform[3];
    Transform[] Rockets = new Transform[4];

    // The boss 20 m ahead of the player, facing him, wired inactive with short times.
    public BossTests()
    {
        Rig = new PlayerRig().Activate();
        Boss = Make("Boss", new Vector3(0, 0, 20));
        Boss.transform.rotation = Quaternion.Euler(0, 180, 0);
        Boss.AddComponent<Animation>();
        Capsule = Boss.AddComponent<CapsuleCollider>();
        Ai = Boss.AddComponent<BossAssault>();
        // One AudioSource serves all four sound fields, so every boss sound goes to the same play
        // counter.
        Ai.cann = Ai.cannfin = Ai.Rot = Ai.Star = Boss.AddComponent<AudioSource>();
        var turret = Child("Turret");
        Ai.ObjectRotate = turret.transform;
        Ai.ObjectRaycastLeftCannon = PlayerRig.Child("RayL", turret, new Vector3(0.3f, 0.8f, 0)).transform;
        Ai.ObjectRaycastRightCannon = PlayerRig.Child("RayR", turret, new Vector3(-0.3f, 0.8f, 0)).transform;
        // The cannons rest facing the player.
        turret.transform.localRotation = Quaternion.identity;
        (Ai.LeftFireSystem = Child("FireL")).AddComponent<ParticleSystem>();
        (Ai.RightFireSystem = Child("FireR")).AddComponent<ParticleSystem>();
        for (int i = 0; i < 4; i++)
        {
            // Rockets 0 to 2 rest at local x 1 and rocket 3 at x -1, all at height 3. The rocket
            // test checks that they come back to that height.
            var rocket = Child("Rocket", i < 3 ? 1 : -1, 3);
            Box(rocket, Vector3.one * 0.3f);
            var ra = rocket.AddComponent<RocketAssault>();
            ra.m_PlayerController = Rig.Controller;
            ra.Speed = 20;
            Rockets[i] = rocket.transform;

            // The weak points sit at x 0, 3, 6 and 9. Each gets the weapon type of its index
            // through the cast below, so Weak[0] guards the first TypeWeapon value.
            var bar = Make("Weak", new Vector3(3 * i, 1.5f, 5), Boss, "Enemy");
            Box(bar, Vector3.one, true);
            bar.AddComponent<MeshRenderer>();
            var w = Weak[i] = bar.AddComponent<PointDamageBoss>();
            w.m_MainScript = Ai;
            w.WeaponType = (BossAssault.TypeWeapon)i;
            // Seven health lets a held trigger wear a point down over several hits: the bullets
            // test expects 2 left after 0.4 s.
            w.MaxHealth = 7;
            w.ParticleDestroy = bar.AddComponent<ParticleSystem>();
            w.Explo = bar.AddComponent<AudioSource>();
        }
        // [..3] takes rockets 0, 1 and 2, and [3..] takes rocket 3, matching the x sides they were
        // placed on.
        Ai.LeftRockets = Rockets[..3];
        Ai.RightRockets = Rockets[3..];
        // The health bars are the weak point objects themselves, so a test reads
        // Weak[3].gameObject.activeSelf as "bars shown".
        Ai.UiHealthWeapons = Weak.Select(w => w.gameObject).ToArray();
        for (int i = 0; i < 3; i++)
        {
            // The zones sit at x -4, 0 and 4. Each is 2 by 4 by 2 and is active at once, while the
            // boss waits inactive.
            var point = Make("Point", new Vector3(4 * i - 4, 0, 0));
            // Stand zones on layer 8, which the cannon rays pass through.
            point.layer = 8;
            Box(point, new Vector3(2, 4, 2), true);
            point.AddComponent<CheckPlayerStayTrigger>();
            point.SetActive(true);
            Points[i] = point.transform;
        }
        Ai.PointsAttackRocket = Points;
        Ai.TextFatality = Text = Make("Fatality", Vector3.zero, Boss);
        Fatality = Text.AddComponent<FatalityController>();
        Fatality.m_BossAssault = Ai;
        Fatality.CountNeedPress = 3;
        Ai.MeshRendereBoss = Mesh = Child("Mesh");
        Ai.DeathParticle = DeathFx = Make("DeathFx", Vector3.zero, Boss);
        // Legs is a bare GameObject, not made through Make. The fatality test expects it
        // destroyed.
        Ai.boss = new[] { Part = new GameObject("Legs") };
        Ai.QuestionAnalytics = Question = Make("Question");
        Ai.EnabledQuestionAfterTime = 0.5f;
        // One second of fatality window is what the two-press case waits out before the boss
        // stands up.
        Ai.TimeActiveFatality = 1;
        Ai.TimeWaitBeforeFirstAttack = Ai.WaitToFireRockets = 0.1f;
        Ai.SpeedRotateToStartFire = Ai.SpeedCannonsFire = 10;
        Ai.TimeActiveHealthBoss = Ai.TimeActiveRocketAttack = 0.2f;
    }

    GameObject Child(string name, float x = 0, float y = 0)
    {
        return PlayerRig.Child(name, Boss, new Vector3(x, y, 0));
    }

    /// <summary>
    /// The player's health; the tests treat 100 as full.
    /// </summary>
    int Health => Rig.Controller.CurrentHealth;

    [Fact]
    public void IntroShowsTheBotThreeSecondsAfterAnyEntry()
    {
        var intro = Make("Intro", new Vector3(0, 0, 50));
        Box(intro, Vector3.one * 4, true);
        var it = intro.AddComponent<IntroBoss>();
        it.start = Make("Start");
        it.effect = Make("Effect");
        it.bot = Make("Bot");
        intro.SetActive(true);
        // A plain crate at the intro's centre sets it off; the player does not have to enter.
        Box(Make("Crate", new Vector3(0, 0, 50)), Vector3.one).gameObject.SetActive(true);
        Frames(2);
        Assert.True(it.start.activeSelf);
        // Just under three seconds after entry nothing is shown yet, and 0.2 s more crosses the
        // three-second mark.
        Engine.Run(2.88f);
        Assert.False(it.bot.activeSelf || it.effect.activeSelf);
        Engine.Run(0.2f);
        Assert.True(it.bot.activeSelf && it.effect.activeSelf);
        // By then the intro object is expected to be destroyed, which Unity-style equality reports
        // as null.
        Assert.True(intro == null);
    }

    [Fact]
    public void AttacksFollowBothCyclesWithHealthBarsBetween()
    {
        // With no cannon damage, 200 frames of attacks leave the player's health alone.
        Ai.DamageCannon = 0;
        Boss.SetActive(true);
        Frames(4);
        Assert.Equal(S.StartState, Ai.CurrentState);
        var seen = new List<S>();
        var last = S.StartState;
        int bars = 0;
        for (int i = 0; i < 200; i++)
        {
            Frames(1);
            // Bars only while idle between attacks.
            bool shown = Weak[3].gameObject.activeSelf;
            Assert.True(!shown || Ai.CurrentState == S.Idle);
            bars += shown ? 1 : 0;
            // A state is recorded only when it differs from the previous frame's and is not Idle.
            // So two CannonsAttackRight in a row in the list mean two attacks with Idle between
            // them.
            if (Ai.CurrentState != last && Ai.CurrentState != S.Idle)
            {
                seen.Add(Ai.CurrentState);
            }
            last = Ai.CurrentState;
        }
        Assert.Equal(new[] { S.CannonsAttackRight, S.CannonsAttackLeft, S.RocketAttack, S.CannonsAttackLeft,
            S.RocketAttack, S.CannonsAttackRight, S.CannonsAttackRight, S.CannonsAttackLeft }, seen.Take(8));
        // More than 50 of the 200 frames must show the bars, so the idle spells between attacks
        // are not just single frames.
        Assert.True(bars > 50);
    }

    [Fact]
    public void CannonRaysHurtThePlayerOnlyWhileTheyFire()
    {
        // A slower sweep stretches the fire. The one-second idle that follows gives the last check
        // time to see that no damage lands between attacks.
        Ai.SpeedCannonsFire = 2;
        Ai.TimeActiveHealthBoss = 1;
        Boss.SetActive(true);
        Engine.Run(0.9f);
        // Both rays, 2 each, every 0.1 s of about 0.6 s of fire.
        int lost = 100 - Health;
        // The loss is a multiple of 4 because both rays land together. The range 24 to 32 allows
        // six to eight ticks, depending on how frames fall at the start and end of the fire.
        Assert.True(lost % 4 == 0 && lost >= 24 && lost <= 32);
        Engine.Run(0.5f);
        Assert.Equal(S.Idle, Ai.CurrentState);
        Assert.Equal(100 - lost, Health);
    }

    [Fact]
    public void RocketsHurtOnThePlayersPointUnlessShotDown()
    {
        Rig.Player.transform.position = Points[0].position;
        // A hundred-second wait keeps the boss from attacking on its own, so only the manual
        // trigger below starts the rockets.
        Ai.TimeWaitBeforeFirstAttack = 100;
        Ai.TimeActiveRocketAttack = 5;
        // Someone else on his point does not hide him.
        Box(Make("Other", Points[0].position), Vector3.one).gameObject.SetActive(true);
        Boss.SetActive(true);
        Frames(3);
        Ai.ManualPlayRocketAttack = true;
        Frames(1);
        // A bullet a quarter of the way: the first left rocket blows up there.
        var bullet = Object.Instantiate(Rig.BulletPrefab, Vector3.Lerp(Rockets[0].position, Points[0].position, 0.25f), Quaternion.identity);
        bullet.SetActive(true);
        Engine.Run(1.7f);
        // The second left rocket hit; the right one fell on another point.
        Assert.True(bullet == null && Health == 90);
        // Moving the player far off shows that the remaining rockets do no more damage. Afterwards
        // every rocket is back under the boss at height 3.
        Rig.Player.transform.position = new Vector3(0, 0, -10);
        Engine.Run(0.6f);
        Assert.Equal(90, Health);
        Assert.All(Rockets, r => Assert.True(r.parent == Boss.transform && r.localPosition.y == 3));
    }

    [Fact]
    public void BulletsWearAWeakPointDownUntilItsWeaponIsGone()
    {
        var w = Weak[0];
        // Three seconds of bars keeps the weak points up for the whole 0.8 s of firing.
        Ai.TimeActiveHealthBoss = 3;
        Boss.SetActive(true);
        Engine.Run(0.5f);
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, true);
        Engine.Run(0.4f);
        // 7 - 2 = 5 hits in 0.4 s, and the ramp offset is expected to be the fraction lost, 5/7 ≈
        // 0.7143, to four places.
        Assert.Equal(2, w.CurrentHealth);
        Assert.Equal(5f / 7, w.GetComponent<Renderer>().material.GetFloat("_ColorRampOffset"), 4);
        Engine.Run(0.4f);
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, false);
        Assert.True(w.WeaponDestroy && w.ParticleDestroy.isEmitting && !w.gameObject.activeSelf);
        // Only the left cannon goes, which ties Weak[0], and so the first weapon type, to the left
        // cannon.
        Assert.True(!Ai.LeftCannonEnable && Ai.RightCannonEnable && Ai.LeftRocketEnable && Ai.RightRocketEnable);
        // At the next bars, after the left cannon attack, it stays gone.
        Engine.Run(3.2f);
        Assert.True(Weak[1].gameObject.activeSelf && !w.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(2)]
    public void KnockdownEndsInFatalityOrTheBossStandsUp(int presses)
    {
        Ai.TimeActiveHealthBoss = 1;
        Ai.TimeActiveRocketAttack = 1;
        Boss.SetActive(true);
        Engine.Run(0.5f);
        // Knocked down in the middle of a rocket attack.
        Ai.ManualPlayRocketAttack = true;
        Frames(1);
        foreach (var w in Weak)
        {
            // Seven is each point's full health, so all four weapons go in the same frame,
            // mid-attack.
            w.TakeDamage(7);
        }
        Frames(1);
        // The knocked-down boss shows the fatality text and disables its capsule collider.
        Assert.True(Ai.CurrentState == S.Death && Text.activeSelf && !Capsule.enabled);
        Assert.Equal("assault_mech_death", Boss.GetComponent<Animation>().Played.Last());
        for (int i = 0; i < presses; i++)
        {
            // Each press is held for one frame and released for the next, so each one starts from
            // the button up.
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouseButton(0, false);
            Frames(1);
        }
        if (presses == 3)
        {
            Assert.False(Text.activeSelf);
            // On a fatality the death effect is detached from the boss.
            Assert.True(DeathFx.activeSelf && DeathFx.transform.parent == null);
            Engine.Run(0.2f);
            // After 0.2 s the legs are destroyed and the mesh is hidden, but the question has not
            // appeared yet; it appears within the next 1.5 s.
            Assert.True(Part == null && !Mesh.activeSelf && !Question.activeSelf);
            Engine.Run(1.5f);
            Assert.True(Question.activeSelf && Ai.CurrentState == S.Death);
        }
        else
        {
            // With one press short, the one-second fatality window runs out. The text hides, the
            // collider comes back and the press count resets to zero.
            Engine.Run(1);
            Assert.True(!Text.activeSelf && Capsule.enabled && Fatality.CountPress == 0);
            Engine.Run(1.6f);
            // The interrupted rocket attack resumes once the boss is up.
            Assert.Equal(S.RocketAttack, Ai.CurrentState);
            // After the rockets it is knocked down again.
            Engine.Run(1.2f);
            Assert.True(Text.activeSelf);
        }
    }
}
