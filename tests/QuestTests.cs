/*
 * Covers the quest from the giver's panel through acceptance, kill counting and reward, then tests
 * QuestGoal's counting rules alone and the pop-up timing. The panel pauses the game, and accepting
 * resumes it, hides the panel and the giver's light, and shows a tracker. Completing the quest
 * clears it from the game manager and shows a reward pop-up.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class QuestTests : Play
{
    [Fact]
    public void TheQuestIsTakenCountsKillsAndGivesItsReward()
    {
        Level();
        // Walking left for 50 waits reaches the giver; its panel sets the time scale to 0.
        Run("axis -1 0", "wait 50", "axis 0 0");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Chasse aux insectes", Label("TitreQuete").text);
        Assert.Equal("Les insectes du champ menacent le village. Tuez-en deux.", Label("DescriptionQuete").text);
        Assert.Equal("250EXP", Label("RecompenseQuete").text);

        Run("button accept");
        Quest quest = Engine.m_GameManager.m_Quest;
        Assert.True(quest.m_IsActive);
        Assert.False(UIManager.m_Instance.m_QuestPanel.activeSelf);
        Assert.Null(Label("TitreQuete"));
        // The giver's light is a private field, so it is read by reflection.
        GameObject light = (GameObject)typeof(QuestGiver).GetField("m_Light", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameObject.FindObjectsOfType<QuestGiver>()[0]);
        Assert.False(light.activeSelf);
        Assert.Equal("Chasse aux insectes: 0 / 2", Label("TexteSuiviQuete").text);
        Assert.Equal(1, Time.timeScale);

        Run("axis 1 0", "wait 46", "axis 0 0", "wait 1");
        Engage();
        KillBugs();
        // Two kills complete the goal; the 240 experience from the bugs plus the 250 reward make
        // 490, past the 450 needed for max level.
        Assert.Equal(2, quest.m_Goal.CurrentAmount);
        Assert.True(player.isMaxLevel);
        Assert.Null(Label("TexteSuiviQuete"));
        Assert.Null(Engine.m_GameManager.m_Quest);
        Assert.Equal("Félicitation vous avez complêté la mission: Chasse aux insectes\n Récompence: 250 exp", Label("TextePopUp").text);
        Run("wait 100");
        Assert.Null(Label("TextePopUp"));
        Assert.Equal("", errors);
    }

    [Fact]
    public void AGoalCountsOnlyItsOwnType()
    {
        // Each goal counts only the event matching its type, so each ends at 1.
        QuestGoal kill = new QuestGoal { m_GoalType = GoalType.KILL };
        QuestGoal gathering = new QuestGoal { m_GoalType = GoalType.GATHERING };
        kill.EnemyKilled();
        kill.ItemCollected();
        gathering.EnemyKilled();
        gathering.ItemCollected();
        Assert.Equal(1, kill.CurrentAmount);
        Assert.Equal(1, gathering.CurrentAmount);
    }

    [Fact]
    public void AGoalIsReachedAtItsTargetAndAbove()
    {
        // The goal is reached when the count equals or exceeds the required amount.
        QuestGoal goal = new QuestGoal { m_RequireAmount = 2, CurrentAmount = 1 };
        Assert.False(goal.IsReached());
        goal.CurrentAmount = 2;
        Assert.True(goal.IsReached());
        goal.CurrentAmount = 3;
        Assert.True(goal.IsReached());
    }

    [Fact]
    public void AQuestThatIsNotActiveIgnoresKills()
    {
        Level();
        // The quest is built without setting m_IsActive, so the update must neither count nor
        // reward.
        Engine.m_GameManager.m_Quest = new Quest { m_Goal = new QuestGoal { m_RequireAmount = 1 } };
        Engine.m_GameManager.QuestUpdate();
        Assert.Equal(0, Engine.m_GameManager.m_Quest.m_Goal.CurrentAmount);
        Assert.Equal(0, player.currentExperience);
    }

    [Fact]
    public void ANewerPopUpKeepsItsTextForItsOwnThreeSeconds()
    {
        Level();
        // The first pop-up's time runs out before wait 200, yet the second text stays until its
        // own time ends after wait 250.
        UIManager.m_Instance.CallPopUpScreen("premier");
        Run("wait 100");
        UIManager.m_Instance.CallPopUpScreen("second");
        Run("wait 100");
        Assert.Equal("second", Label("TextePopUp").text);
        Run("wait 51");
        Assert.Null(Label("TextePopUp"));
    }
}
