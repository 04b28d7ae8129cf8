/*
 * Empty config asset type for the UI that can be created from the Manager Config menu.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "UIManagerConfig", menuName = "Manager Config/UI Config")]
public class UIManagerConfig : BaseManagerConfig
{
    
}
