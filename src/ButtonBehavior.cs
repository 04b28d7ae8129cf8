/*
 * Handlers for UI buttons that forward to the static managers on Engine and to the UIManager
 * singleton. Loading a scene also sets the cursor: it is freed for scene index 0 and hidden and
 * locked for any other index.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour
{
    public void CallPauseGame()
    {
        Engine.m_GameManager.PauseGame();
    }

    public void UpdatePlayerStatsUI()
    {
        UIManager.m_Instance.UpdatePlayerStatsText();
    }

    public void LoadSceneByIndex(int a_SceneIndex)
    {
        Engine.m_GameFlowManager.LoadSceneByIndex(a_SceneIndex);
        // The cursor state is set right after the scene load is requested, and scene 0 is the only
        // index that gets a visible, unlocked cursor.
        if (a_SceneIndex == 0)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
