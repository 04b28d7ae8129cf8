/*
 * Empty config asset type that can be created from the Manager Config asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CheatManagerConfig", menuName = "Manager Config/Cheat Config")]
public class CheatManagerConfig : BaseManagerConfig
{

}
