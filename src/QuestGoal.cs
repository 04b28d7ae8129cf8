/*
 * Quest counter: a kill or a gathered item raises CurrentAmount only when it matches m_GoalType,
 * and IsReached compares the count with m_RequireAmount.
 */
using UnityEngine;
using System;

[Serializable]
public class QuestGoal 
{
    public GoalType m_GoalType;
    public int m_RequireAmount;
    public int CurrentAmount;

    public bool IsReached()
    {
        // Because the check is >=, a goal of 0 is reached at once.
        return (CurrentAmount >= m_RequireAmount);
    }

    public void EnemyKilled()
    {
        if (m_GoalType == GoalType.KILL)
            CurrentAmount++;
    }
    public void ItemCollected()
    {
        if (m_GoalType == GoalType.GATHERING)
            CurrentAmount++;
    }

}
