/*
 * Checks experience, levels, health and the stats screen through CharacterData.ExperienceGain and
 * the UI labels, and the portal that replaces the commoner with the knight at max level. Level
 * thresholds are 100, 150 and 200: a gain of 260 gives level 2 with 10 left (260 - 100 - 150), and
 * 450 (100 + 150 + 200) reaches level 3, the max. The portal tests walk the player backward into
 * it and read the pop-up text it shows.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class ProgressTests : Play
{
    [Fact]
    public void KillingBugsLevelsUpAndRefillsHealth()
    {
        Level();
        Engage();
        KillBugs();

        // Killing the two bugs gives 240 experience: level 1 at 100, then 140 of the next 150,
        // with maximum health 120 and minimum damage 12.
        Assert.Equal(1, player.currentLevel);
        Assert.Equal("1", Label("Niveau").text);
        Assert.Equal("140/150", Label("Experience").text);
        Assert.Equal(140 / 150f, UIManager.m_Instance.m_PlayerExperienceSlider.fillAmount, 3);
        Assert.EndsWith(" / 120", Label("Vie").text);
        Assert.Equal(12, player.attackMin);
        Assert.Equal("", errors);
    }

    [Fact]
    public void TheStatsScreenShowsTheClassLevelAndStats()
    {
        Level();
        Run("button stats");
        Assert.Equal("Classe: Roturier\nNiveau: 0\n\nProchain Niveau dans : 100Exp\n\nPoint de vies maximum: 100\n\nDégat minimum: 10\n\nDégat maximum: 16",
            Label("TexteStatistiques").text);
    }

    [Fact]
    public void AtMaxLevelThePortalSwapsThePlayerForTheKnight()
    {
        Level();
        // The old reference is kept so the swap can be checked: under UnityEngine.Object equality
        // a destroyed object compares equal to null, yet its last position and rotation are still
        // compared with the knight's.
        CharacterData commoner = player;
        commoner.ExperienceGain(1000);
        // 57 waits walking backward bring the player into the portal.
        Run("axis 0 -1", "wait 57", "axis 0 0", "wait 2");

        CharacterData knight = player;
        Assert.True(commoner == null);
        Assert.Equal("Chevalier", knight.currentClass.m_Name);
        Assert.Equal(commoner.transform.position, knight.transform.position);
        Assert.Equal(commoner.transform.rotation.eulerAngles, knight.transform.rotation.eulerAngles);
        Assert.Equal("200 / 200", Label("Vie").text);
        Assert.Equal("0", Label("Niveau").text);
        // The swap must rewire every holder of the player: the UI, each enemy's target and the
        // single camera brain, which becomes a child of the knight.
        Assert.Same(knight, UIManager.m_Instance.m_player);
        Assert.All(GameObject.FindObjectsOfType<EnemyBehavior>(), a_Bug => Assert.Same(knight.gameObject, a_Bug.player));
        Assert.Same(knight.transform, Assert.Single(GameObject.FindObjectsOfType<CinemachineBrain>()).transform.parent);

        // Out and back in at once, then out again: the portal stays locked until 3 s after that.
        Run("axis 0 1", "wait 10", "axis 0 -1", "wait 15", "axis 0 0", "wait 50", "axis 0 1", "wait 15", "axis 0 0", "wait 100");
        Run("axis 0 -1", "wait 15", "axis 0 0", "wait 1");
        Assert.Null(Label("TextePopUp"));
        // After 160 waits the lock has expired, and the knight gets the message naming level 2.
        Run("axis 0 1", "wait 15", "axis 0 0", "wait 160", "axis 0 -1", "wait 15", "axis 0 0", "wait 1");
        Assert.Equal("Vous n'êtes pas niveau 2", Label("TextePopUp").text);
        Assert.Equal("", errors);
    }

    [Fact]
    public void AGainCanPassSeveralLevels()
    {
        Level();
        player.ExperienceGain(260);
        Assert.Equal(2, player.currentLevel);
        Assert.Equal("10/200", Label("Experience").text);
        Assert.Equal("150 / 150", Label("Vie").text);
    }

    [Fact]
    public void MaxLevelStopsGains()
    {
        Level();
        player.ExperienceGain(450);
        Assert.True(player.isMaxLevel);
        Assert.Equal("3", Label("Niveau").text);
        Assert.Equal("200/200", Label("Experience").text);
        Assert.Equal(1, UIManager.m_Instance.m_PlayerExperienceSlider.fillAmount);
        player.ExperienceGain(100);
        Assert.Equal(200, player.currentExperience);
    }

    [Fact]
    public void TheStatsScreenWorksAtMaxLevel()
    {
        Level();
        player.ExperienceGain(1000);
        Run("button stats");
        Assert.StartsWith("Classe: Roturier\nNiveau: 3\n\nProchain Niveau dans : -550Exp\n\nPoint de vies maximum: 150", Label("TexteStatistiques").text);
        Assert.Equal("", errors);
    }

    [Fact]
    public void BelowMaxLevelThePortalOnlySaysTheLevelNeeded()
    {
        Level();
        CharacterData commoner = player;
        // Below max level the portal keeps the same player and only names level 3; the pop-up is
        // gone 150 waits later.
        Run("axis 0 -1", "wait 57", "axis 0 0", "wait 2");
        Assert.Same(commoner, player);
        Assert.Equal("Vous n'êtes pas niveau 3", Label("TextePopUp").text);
        Run("wait 150");
        Assert.Null(Label("TextePopUp"));
    }
}
