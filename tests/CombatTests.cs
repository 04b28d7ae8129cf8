/*
 * Drives the level with scripted waits and input, and checks combat from both sides. A click
 * attack locks the player's movement and takes part of a bug's 30 points, which shows in the bug's
 * text, bar and a damage pop-up. Killed bugs leave the detector, lose collision, give experience
 * and vanish, while live bugs chase, hurt the player and walk back home; at zero health the player
 * stops for good.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : Play
{
    [Fact]
    public void AttacksHurtTheBugsUntilTheyDieAndGiveExperience()
    {
        Level();
        Engage();
        Enemy bug = bugs[0];
        Text health = bug.GetComponentInChildren<Text>();

        Run("click");
        Assert.False(player.GetComponent<PlayerController>().canMove);
        Run("wait 1");
        // The bug starts at 30, so this range means one hit deals 10 to 15 damage; the pop-up text
        // below is that same loss.
        Assert.InRange(bug.currentHp, 15, 20);
        Assert.Equal(bug.currentHp + " / 30", health.text);
        Assert.Equal(bug.currentHp / 30f, bug.GetComponentInChildren<Image>().fillAmount, 3);
        DamagePopUp popUp = bug.GetComponentInChildren<DamagePopUp>();
        Assert.Equal((30 - bug.currentHp).ToString(), popUp.GetComponent<Text>().text);
        Vector3 start = popUp.transform.position;
        Run("wait 10");
        Assert.True(popUp.transform.position.y > start.y);
        Assert.True(popUp.transform.localScale.x > 1);
        Run("wait 70");
        // This == goes through Object's overload, so a destroyed pop-up counts as null;
        // Assert.Null would only check the reference.
        Assert.True(popUp == null);

        KillBugs();
        Assert.Equal("0 / 30", health.text);
        Assert.DoesNotContain(bug.gameObject, player.GetComponent<EnemyDetector>().enemyInRange);
        Assert.False(bug.GetComponent<Collider>().enabled);
        Assert.True(bug.rigidBody.isKinematic);
        Assert.Equal("140/150", Label("Experience").text);
        Run("wait 50");
        Assert.False(health.gameObject.activeInHierarchy);
        Run("wait 200");
        Assert.True(bug == null);
        Assert.Equal("", errors);
    }

    [Fact]
    public void ASecondClickWithinASecondDoesNothing()
    {
        Level();
        PlayerController controller = player.GetComponent<PlayerController>();
        // The first click's lock is over after 30 waits, yet a click 40 after it leaves canMove
        // true (ignored), and only one 50 after it starts an attack.
        Run("click", "wait 30");
        Assert.True(controller.canMove);
        Run("wait 10", "click");
        Assert.True(controller.canMove);
        Run("wait 10", "click");
        Assert.False(controller.canMove);
    }

    [Fact]
    public void BugsChaseAndHurtThePlayerThenGoBackToTheirSpawn()
    {
        Level();
        Run("axis 0 1", "wait 52", "axis 0 0", "wait 1");
        Assert.Equal(2, player.GetComponent<EnemyDetector>().enemyInRange.Count);
        Run("wait 90");
        Enemy bug = bugs[0];
        Assert.True(Vector3.Distance(bug.transform.position, player.transform.position) <= 2);
        Assert.InRange(player.currentHp, 84, 95);
        Assert.Equal(player.currentHp + " / 100", Label("Vie").text);
        Assert.Equal(player.currentHp / 100f, UIManager.m_Instance.m_PlayerHealthBarSlider.fillAmount, 3);
        int health = player.currentHp;
        Run("wait 49");
        Assert.InRange(health - player.currentHp, 0, 14);

        Run("axis 0 -1", "wait 100", "axis 0 0");
        Assert.Empty(player.GetComponent<EnemyDetector>().enemyInRange);
        Run("wait 200");
        // Close to (-1.5, 0, 20) means back at its spawn; exact equality after 20 more waits shows
        // it has stopped there.
        Assert.True(Vector3.Distance(bug.transform.position, new Vector3(-1.5f, 0, 20)) <= 2);
        Vector3 idle = bug.transform.position;
        Run("wait 20");
        Assert.Equal(idle, bug.transform.position);
        Assert.Equal("", errors);
    }

    [Fact]
    public void ThePlayerDiesAtZeroAndStopsMoving()
    {
        Level();
        Engage();
        // Capped at 20 rounds of 50 waits, so a player who never reaches zero fails the asserts
        // below instead of looping forever.
        for (int i = 0; i < 20 && player.currentHp > 0; i++)
        {
            Run("wait 50");
        }

        Assert.Equal("0 / 100", Label("Vie").text);
        Assert.True(UIManager.m_Instance.m_GameOverScreen.activeSelf);
        Vector3 dead = player.transform.position;
        Run("axis 1 0", "wait 20");
        Assert.Equal(dead, player.transform.position);
        Assert.Equal("", errors);
    }
}
