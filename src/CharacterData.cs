using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player-side Unit. Its levels come from a copy of a PlayerData asset, and each level's stats
/// replace health and attack.
/// </summary>
public class CharacterData : Unit
{
    [SerializeField] private PlayerData m_Class;
    private PlayerData m_CurrentClass;
    
    private int m_CurrentLevel;
    private int m_MaxLevel;
    private bool m_IsMaxLevel;

    private PlayerController m_PlayerController;
    private Collider m_PlayerCollider;
    
    [SerializeField] private Image m_ExperienceBarUI;
    [SerializeField] private Text m_ExperienceBarText;
    [SerializeField] private Text m_LevelText;
    [SerializeField] private GameObject m_GameOverScreen;

    public PlayerData currentClass { get { return m_CurrentClass; } set { m_CurrentClass = value; } }
    public int currentLevel { get { return m_CurrentLevel; } set { m_CurrentLevel = value; } }
    public bool isMaxLevel { get { return m_IsMaxLevel; } set { m_IsMaxLevel = value; } }

    protected override void Awake()
    {
        // Instantiate gives a runtime copy, so level progress never writes into the shared asset.
        m_CurrentClass = Instantiate(m_Class);

        // SetStats runs in Awake so maxHp is already set when Unit.Start refills health from it.
        SetStats();
        base.Awake();

        m_PlayerController = GetComponent<PlayerController>();
        m_PlayerCollider = GetComponent<CapsuleCollider>();

        // This is used to determined max level from our scriptable object stats.
        m_MaxLevel = m_CurrentClass.m_LevelStats.Count - 1;
    }

    protected override void Start()
    {
        base.Start();

        //If no UI has been given, Assign it via the Engine for safety.
        if (m_ExperienceBarUI == null)
        {
            m_ExperienceBarUI = UIManager.m_Instance.m_PlayerExperienceSlider;
        }
        if (m_ExperienceBarText == null)
        {
            m_ExperienceBarText = UIManager.m_Instance.m_PlayerExperienceText;
        }
        if (m_LevelText == null)
        {
            m_LevelText = UIManager.m_Instance.m_PlayerLevelText;
        }

        // This is always taken from UIManager, replacing any screen set in the inspector.
        m_GameOverScreen = UIManager.m_Instance.m_GameOverScreen;

        m_ExperienceBarUI.fillAmount = currentExperience / m_CurrentClass.m_LevelStats[m_CurrentLevel].m_NextLevelExperience;

        // Change the game state to Hero, so that Camera will know to follow it.
        Engine.m_HeroManager.HeroChange(this.gameObject, null);

        UpdateExperienceUI(currentExperience, m_CurrentClass.m_LevelStats[0].m_NextLevelExperience, m_CurrentLevel);
    }

    public void SetStats()
    {
        maxHp = m_CurrentClass.m_LevelStats[m_CurrentLevel].m_MaxHealth;
        currentHp = maxHp;
        attackMin = m_CurrentClass.m_LevelStats[m_CurrentLevel].m_AttackMin;
        attackMax = m_CurrentClass.m_LevelStats[m_CurrentLevel].m_AttackMax;
    }

    /// <summary>
    /// Example: level 0 needs 100 and level 1 needs 150. Starting from 0, gaining 260 gives level 1
    /// with 160 left, then level 2 with 10.
    /// </summary>
    public void ExperienceGain(int a_Amount)
    {
        // Past max level, experience is no longer added, and the bar is drawn full using the last
        // level's requirement.
        if(m_CurrentLevel > m_MaxLevel)
        {
            UpdateExperienceUI(m_CurrentClass.m_LevelStats[m_MaxLevel].m_NextLevelExperience,
                m_CurrentClass.m_LevelStats[m_MaxLevel].m_NextLevelExperience, m_CurrentLevel);
            return;
        }

        // Store the next level in a variable.
        int nextLevel = m_CurrentClass.m_LevelStats[currentLevel].m_NextLevelExperience;

        // Increase Characters Exp.
        currentExperience += a_Amount;

        // Check if we can level up. (this will loop in case we gain enough experience to level up multiple times.)
        while(currentExperience >= nextLevel)
        {
            //level up
            if (!LevelUp(nextLevel))
            {
                // LevelUp has left m_CurrentLevel one past the last list index, so only m_MaxLevel
                // is safe to index with here.
                UpdateExperienceUI(m_CurrentClass.m_LevelStats[m_MaxLevel].m_NextLevelExperience, m_CurrentClass.m_LevelStats[m_MaxLevel].m_NextLevelExperience, m_CurrentLevel);
                return;
            }
            nextLevel = m_CurrentClass.m_LevelStats[currentLevel].m_NextLevelExperience;
        }

        //update the next level exp requirement
        nextLevel = m_CurrentClass.m_LevelStats[currentLevel].m_NextLevelExperience;
        UpdateExperienceUI(currentExperience, nextLevel, m_CurrentLevel);
    }

    private bool LevelUp(int a_NextLevelExp)
    {
        // The level goes up before the cap check. Reaching the cap leaves m_CurrentLevel at
        // m_MaxLevel + 1, the list count, and the leftover experience is not deducted.
        m_CurrentLevel++;

        //if we hit max level, jump out of the method.
        if (m_CurrentLevel > m_MaxLevel)
        {
            m_IsMaxLevel = true;
            return false;
        }

        // Get the exp left over, Set stats to new ones
        currentExperience -= a_NextLevelExp;
        // SetStats also refills current health to the new maximum.
        SetStats();

        // Update Level Up Effects
        UpdateHealthUI(maxHp);
        return true;
    }

    // Updates Level, Experience Bar Slider, and Experience Bar Text
    public void UpdateExperienceUI(int a_CurrentExp, int a_NextLevelExp, int a_CurrentLevel)
    {
        m_LevelText.text = a_CurrentLevel.ToString();
        m_ExperienceBarText.text = a_CurrentExp.ToString() + "/" + a_NextLevelExp.ToString();
        m_ExperienceBarUI.fillAmount = (float)a_CurrentExp / a_NextLevelExp;
    }

    public override int TakeDamage(int a_Amount)
    {
        m_PlayerController.anim.SetTrigger("IsHurt");
        // 2 is past every timer threshold in PlayerController, so a hit ends any dash window or
        // attack movement lock and lets attack or dash fire at once.
        m_PlayerController.timer = 2;

        int currentHealth = base.TakeDamage(a_Amount);

        //if health drops to 0 or lower then die:
        if (currentHealth <= 0)
        {
            UpdateHealthUI(0);

            Die();
        }

        return currentHealth;
    }

    public override void Die()
    {
        // isDead stops Move from re-enabling movement once the timer passes 0.5.
        m_PlayerController.anim.SetBool("IsDeadB", true);
        m_PlayerController.isDead = true;
        m_PlayerController.canMove = false;
        
        // A kinematic body ignores physics forces, and the disabled collider stops collisions with
        // the body.
        rigidBody.isKinematic = true;
        m_PlayerCollider.enabled = false;
        m_GameOverScreen.SetActive(true);

    }
}
