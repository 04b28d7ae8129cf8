/*
 * Asset holding a class's per-level stats list, indexed by level, each entry giving experience
 * needed for the next level, max health and attack roll range.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class PlayerData : ScriptableObject
{
    public string m_Name;
    public int m_CurrentLevelIndex;

    public List<LevelStats> m_LevelStats;

    [System.Serializable]
    public class LevelStats
    {
        [Header("Level")]
        public int m_NextLevelExperience;

        [Header("Main Stats")]
        public int m_MaxHealth;
        public int m_AttackMin;
        public int m_AttackMax;
    }

}
