/*
 * Quest source placed in the level. When the player enters its trigger, it fills and shows the
 * quest window and pauses the game. AcceptQuest activates the quest, hides the window and the
 * marker light, shows the tracker, registers the quest with GameManager and unpauses.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestGiver : MonoBehaviour
{
    public Quest m_Quest;
    [SerializeField] GameObject m_QuestScreen;
    [SerializeField] GameObject m_Light;
    [SerializeField] Text m_QuestTitle;
    [SerializeField] Text m_QuestDescription;
    [SerializeField] Text m_QuestReward;
    private void OnTriggerEnter(Collider other)
    {
        // This runs on every entry by the player, including after the quest has been accepted.
        if (other.gameObject.tag == "Player")
        {
            OpenQuestWindow();
        }
    }
    public void OpenQuestWindow()
    {
        m_QuestScreen.SetActive(true);
        m_QuestTitle.text = m_Quest.m_Title;
        m_QuestDescription.text = m_Quest.m_Description;
        m_QuestReward.text = m_Quest.m_ExperienceReward.ToString() + "EXP";
        Engine.m_GameManager.PauseGame();
    }
    public void AcceptQuest()
    {
        m_Quest.m_IsActive = true;
        m_QuestScreen.SetActive(false);
        m_Light.SetActive(false);
        UIManager.m_Instance.QuestFollowerChageState(true);
        UIManager.m_Instance.QuestFollowUIUpdate(m_Quest);
        // Enemy.Die and QuestUpdate work through this reference, so kills count only after the
        // quest is accepted.
        Engine.m_GameManager.m_Quest = m_Quest;
        // Closing the window toggles back the pause that OpenQuestWindow set.
        Engine.m_GameManager.PauseGame();
    }
}
