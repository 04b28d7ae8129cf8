/*
 * Enumerates enemy kinds; BUG is 0, so the trailing COUNT (1) equals the number of real kinds.
 */
using UnityEngine;

public enum EnemyType
{
    BUG,
    COUNT
}
