/*
 * Serializable quest data edited in the inspector. Complete deactivates the quest, clears
 * GameManager's current quest, hides the quest tracker and shows a pop-up with the title and
 * reward.
 */
using System;
using UnityEngine;

[Serializable]

public class Quest 
{
    public bool m_IsActive;
    public string m_Title;
    [TextArea(3, 10)]
    public string m_Description;
    public int m_ExperienceReward;

    public QuestGoal m_Goal;

    public void Complete()
    {
        m_IsActive = false;

        Engine.m_GameManager.m_Quest = null;
        UIManager.m_Instance.QuestFollowerChageState(false);
        UIManager.m_Instance.CallPopUpScreen("Félicitation vous avez complêté la mission: " + m_Title + "\n Récompence: " + m_ExperienceReward + " exp");
    }
}
