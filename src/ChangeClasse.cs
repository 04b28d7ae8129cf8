/*
 * Trigger zone that replaces the player with the m_NewClasse prefab through HeroManager, but only
 * when the player's CharacterData reports max level; otherwise it shows a level pop-up.
 * m_CharacterChange blocks repeated swaps. Leaving the zone starts a three-second countdown that
 * clears the flag, and re-entering before it ends stops that countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeClasse : MonoBehaviour
{
    [SerializeField] GameObject m_NewClasse;
    bool m_CharacterChange = false;
    Coroutine m_StartCountDown;
    private void OnTriggerEnter(Collider other)
    {
        // Re-entering stops the pending countdown, so m_CharacterChange stays set while the player
        // goes in and out within three seconds.
        if (other.gameObject.tag == "Player" && m_StartCountDown != null)
        {
            StopCoroutine(m_StartCountDown);
        }
        if (other.gameObject.tag == "Player" && !m_CharacterChange)
        {
            CharacterData playerData = other.gameObject.GetComponent<CharacterData>();
            if (playerData.isMaxLevel)
            {
                Engine.m_HeroManager.HeroChange(other.gameObject, m_NewClasse);
                m_CharacterChange = true;
            }
            else
            {               
                // The required level shown in the pop-up is the number of entries in the current
                // class's m_LevelStats.
                UIManager.m_Instance.CallPopUpScreen("Vous n'êtes pas niveau " + playerData.currentClass.m_LevelStats.Count);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
           m_StartCountDown = StartCoroutine(CountDown());
        }
    }

    private IEnumerator CountDown()
    {
        yield return new WaitForSeconds(3);
        m_CharacterChange = false;
    }
}
