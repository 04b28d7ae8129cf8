/*
 * Persistent singleton for the HUD and screens. It shows timed pop-up messages, the quest tracker
 * and the player stats text, and exposes the screen objects that PauseGame toggles. Its player
 * reference comes from the object tagged Player in Start and then follows OnHeroChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    public static UIManager m_Instance;

    public Image m_PlayerHealthBarSlider;
    public Text m_PlayerHealthText;
    public Image m_PlayerExperienceSlider;
    public Text m_PlayerExperienceText;
    public Text m_PlayerLevelText;
    public CharacterData m_player;
    public Coroutine m_ShowPopUp;
    [SerializeField] Text m_PopUpText;
    [SerializeField] GameObject m_PopUpScreen;
    public GameObject m_QuestPanel;
    [SerializeField] Text m_QuestFollowerText;
    [SerializeField] GameObject m_QuestFollowerGO;
    public GameObject m_GameOverScreen;
    public GameObject m_PauseScreen;
    public GameObject m_PlayerStatScreen;
    public Text m_PlayerStatsText;

    /// <summary>
    /// The first UIManager survives scene loads, and any later copy destroys itself, so m_Instance
    /// stays on the first one.
    /// </summary>
    private void Awake()
    {
        if(m_Instance == null)
        {
            m_Instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        Destroy(gameObject);
    }
    private void Start()
    {
        // Start runs after all Awake calls and needs an object tagged Player with a CharacterData
        // component in the scene.
        m_player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterData>();
        (Engine.m_HeroManager.m_Config as HeroManagerConfig).OnHeroChange += FindPlayer;
    }
    public void CallPopUpScreen(string a_Message)
    {
        // A newer message cuts the running one short: the screen is hidden and its coroutine
        // stopped before the three-second display starts again.
        if(m_ShowPopUp != null)
        {
            m_PopUpScreen.SetActive(false);
            StopCoroutine(m_ShowPopUp);
        }
        m_PopUpText.text = a_Message;
        m_ShowPopUp = StartCoroutine(ShowPopUp());
    }

    IEnumerator ShowPopUp()
    {
        m_PopUpScreen.SetActive(true);
        // WaitForSeconds uses scaled time, so the pop-up stays up while the game is paused.
        yield return new WaitForSeconds(3);
        m_PopUpScreen.SetActive(false);
    }

    public void QuestFollowerChageState(bool a_state)
    {
        m_QuestFollowerGO.SetActive(a_state);
    }
    public void QuestFollowUIUpdate(Quest a_Quest)
    {
        // Example: a quest titled Hunt with 2 of 5 kills shows "Hunt: 2 / 5".
        m_QuestFollowerText.text = a_Quest.m_Title + ": " + a_Quest.m_Goal.CurrentAmount + " / " + a_Quest.m_Goal.m_RequireAmount;
    }

    /// <summary>
    /// Uses the current level as the index into m_LevelStats; at max level, which is one past the
    /// last entry, it reads the last entry.
    /// </summary>
    public void UpdatePlayerStatsText()
    {
        // Example: with three entries in m_LevelStats at max level, index 2 is read; below max
        // level, currentLevel itself is the index.
        int currentClassLevel = m_player.isMaxLevel ? m_player.currentClass.m_LevelStats.Count - 1 : m_player.currentLevel;
        // The experience to the next level is that entry's m_NextLevelExperience minus the current
        // experience.
        m_PlayerStatsText.text = "Classe: " + m_player.currentClass.m_Name + "\nNiveau: " + m_player.currentLevel +
            "\n\nProchain Niveau dans : " + (m_player.currentClass.m_LevelStats[currentClassLevel].m_NextLevelExperience - m_player.currentExperience) + 
            "Exp\n\nPoint de vies maximum: " + m_player.maxHp + "\n\nDégat minimum: " + m_player.attackMin + "\n\nDégat maximum: " + m_player.attackMax;
    }

    void FindPlayer(GameObject a_Player)
    {
        m_player = a_Player.GetComponent<CharacterData>();
    }
}
