// The player, the pointer and the menus, through InteractManager and PlayerController.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void TriggerHeldOnEnemyFiresBulletThatDamagesIt()
    {
        var rig = new PlayerRig().Activate();
        var enemy = Make("Enemy", new Vector3(0, 0, 6), tag: "Enemy");
        Box(enemy, new Vector3(1, 4, 1));
        var ai = enemy.AddComponent<EnemyAI>();
        ai.MaxHealth = 100;
        ai.Player = rig.Player.transform;
        ai.CountScoreForMurder = 10;
        ai.Agent = enemy.AddComponent<NavMeshAgent>();
        ai.Obstacle = enemy.AddComponent<NavMeshObstacle>();
        ai.AnimatorEnemy = enemy.AddComponent<Animator>();
        ai.FxDeath = PlayerRig.Child("FxDeath", enemy, Vector3.zero);
        ai.FxDeath.AddComponent<ReturnFxToParent>();
        enemy.SetActive(true);
        Frames(10);

        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, true);
        Frames(1);
        OVRInput.SetButton(OVRInput.Button.PrimaryIndexTrigger, false);
        Assert.Equal(9, rig.Gun.CurrentAmmo);
        Frames(30);

        Assert.False(enemy.activeSelf);
        Assert.Equal(10, rig.Controller.CurrentScore);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }
}
