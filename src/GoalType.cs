/*
 * Enumerates goal kinds, KILL (0) and GATHERING (1); unlike ClassType and EnemyType, it has no
 * trailing COUNT member.
 */
using UnityEngine;

public enum GoalType
{
    KILL,
    GATHERING
}
