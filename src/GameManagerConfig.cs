/*
 * Config asset holding the class prefabs and the popup prefab that DamagePopUp.Create
 * instantiates.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "GameManagerConfig", menuName = "Manager Config/Game Config")]
public class GameManagerConfig : BaseManagerConfig
{
    
    public GameObject m_Commoner;
    public GameObject m_Knight;

    public Transform m_DamagePopUp;

}
