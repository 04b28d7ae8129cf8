using UnityEngine;

/// <summary>
/// When Escape is pressed, closes the quest panel, or else the pause and stats screens; if neither
/// is open, it opens the pause screen. Each of the three paths toggles the game's pause once.
/// </summary>
public class PauseGame : MonoBehaviour
{
    private void Update()
    {
        if ((Engine.m_InputManager.m_Config as InputManagerConfig).m_EscapeIsPressed)
        {
            PauseGameManager();
        }
    }
    private void PauseGameManager()
    {
        // The quest panel is checked first, so Escape closes it before the pause screen is
        // considered.
        if (UIManager.m_Instance.m_QuestPanel.activeSelf)
        {
            UIManager.m_Instance.m_QuestPanel.SetActive(false);
            Engine.m_GameManager.PauseGame();
        }
        else if (UIManager.m_Instance.m_PauseScreen.activeSelf)
        {
            UIManager.m_Instance.m_PauseScreen.SetActive(false);
            UIManager.m_Instance.m_PlayerStatScreen.SetActive(false);
            Engine.m_GameManager.PauseGame();
        }
        else
        {
            UIManager.m_Instance.m_PauseScreen.SetActive(true);
            Engine.m_GameManager.PauseGame();
        }
    }
}
