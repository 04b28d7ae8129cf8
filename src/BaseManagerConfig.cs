/*
 * Empty ScriptableObject base that the manager config assets derive from, so BaseManager can hold
 * any of them.
 */
using UnityEngine;

public class BaseManagerConfig : ScriptableObject
{

}
