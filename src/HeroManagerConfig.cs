/*
 * Carries the hero-changed event, whose subscribers store the new player object.
 */
using System;
using UnityEngine;


[CreateAssetMenu(fileName = "HeroManagerConfig", menuName = "Manager Config/Hero Config")]
public class HeroManagerConfig : BaseManagerConfig
{
    public Action<GameObject> OnHeroChange;
}
