/*
 * Swaps the hero. Given a class prefab, it spawns that prefab at the old hero's pose, destroys the
 * old hero and raises OnHeroChange with the new object; without one, it raises the event with the
 * current hero.
 */
using UnityEngine;

public class HeroManager : BaseManager
{
   
    public override void Init(BaseManagerConfig a_Config)
    {
        base.Init(a_Config);
    }
    public void HeroChange(GameObject a_Player, GameObject a_NewClass = null)
    {
        if (a_NewClass != null)
        {
            GameObject newClass = GameObject.Instantiate(a_NewClass, a_Player.transform.position, a_Player.transform.rotation);
            GameObject.Destroy(a_Player);
            (m_Config as HeroManagerConfig).OnHeroChange(newClass);
        }
        else
        {
            (m_Config as HeroManagerConfig).OnHeroChange(a_Player);
        }        
    }
}
