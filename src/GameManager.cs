/*
 * Holds the current player data and the accepted quest, counts kills toward that quest and grants
 * its reward, and toggles pause. The player reference follows OnHeroChange, which Init subscribes
 * to.
 */
using UnityEngine;

public class GameManager : BaseManager
{
    public CharacterData m_Player;
    public Quest m_Quest;


    bool m_IsPaused;


    public override void Init(BaseManagerConfig a_Config)
    {
        base.Init(a_Config);
        (Engine.m_HeroManager.m_Config as HeroManagerConfig).OnHeroChange += FindPlayer;
    }

    public void QuestUpdate()
    {
        // Enemy.Die calls this only when m_Quest is set, and an inactive quest ignores kills.
        if (!m_Quest.m_IsActive)
        {
            return;
        }

        m_Quest.m_Goal.EnemyKilled();

        UIManager.m_Instance.QuestFollowUIUpdate(m_Quest);

        // Example: with a goal of 3 kills, the third kill makes CurrentAmount 3, so experience is
        // granted and Complete clears m_Quest.
        if (m_Quest.m_Goal.IsReached())
        {
            m_Player.ExperienceGain(m_Quest.m_ExperienceReward);
            m_Quest.Complete();
        }
    }


    public void PauseGame()
    {
        // Each call flips the state, so opening and closing calls must come in pairs to keep the
        // screens and the pause in step.
        m_IsPaused = !m_IsPaused;
        if (m_IsPaused)
        {  //PAUSE GAME
            // A timeScale of 0 freezes deltaTime-driven motion and scaled waits such as
            // WaitForSeconds.
            Time.timeScale = 0;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            
        }
        if(!m_IsPaused)
        {
            Time.timeScale = 1;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

    }

    void FindPlayer(GameObject a_Player)
    {
        m_Player = a_Player.GetComponent<CharacterData>();
    }
}
