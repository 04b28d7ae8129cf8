using UnityEngine;
using UnityEngine.UI;

//A unit is for living objects such as players and enemies, objects are not part of the unit class.

[RequireComponent(typeof(Rigidbody))]
//All tweaks and changes not related to Classes, Parties, and Inventory should be in this class.
public class Unit : MonoBehaviour
{
    [SerializeField] private Image m_HealthBarUI;
    [SerializeField] private Text m_HealthBarText;

    private int m_MaxHp;
    private int m_CurrentHp;
    private int m_CurrentExperience;
    private int m_AttackMin;
    private int m_AttackMax;
    private Rigidbody m_RigidBody;
    //-----------------------------------
    public int maxHp { get { return m_MaxHp; } set { m_MaxHp = value; } }
    public int currentHp { get { return m_CurrentHp; } set { m_CurrentHp = value; } }
    public int currentExperience { get { return m_CurrentExperience; } set { m_CurrentExperience = value; } }
    public int attackMin { get { return m_AttackMin; } set { m_AttackMin = value; } }
    public int attackMax { get { return m_AttackMax; } set { m_AttackMax = value; } }
    public Rigidbody rigidBody { get { return m_RigidBody; } set { m_RigidBody = value; } }

    protected virtual void Awake()
    {
        m_RigidBody = GetComponent<Rigidbody>();
    }

    protected virtual void Start()
    {
        //If no UI has been given, Assign it via the Engine for safety
        if (m_HealthBarUI == null)
        {
            m_HealthBarUI = UIManager.m_Instance.m_PlayerHealthBarSlider;
        }
        if (m_HealthBarText == null)
        {
            m_HealthBarText = UIManager.m_Instance.m_PlayerHealthText;
        }

        // Subclasses set maxHp in Awake, so health starts full here.
        m_CurrentHp = m_MaxHp;
        UpdateHealthUI(m_MaxHp);
    }

    // this will be called by who deal damage (player) and it return the amount damage dealt by the unit.
    public virtual int DealDamage(int a_AttackMin, int a_AttackMax)
    {
        // With ints, Random.Range excludes the max: 5 and 8 give 5, 6 or 7, and equal bounds give
        // that value.
        return UnityEngine.Random.Range(a_AttackMin, a_AttackMax);
    }

    // this will be called by units who take damage (Enemies and Players) , and it reduce the damage of the units
    public virtual int TakeDamage(int a_Amount)
    {
        //deduct health
        m_CurrentHp -= a_Amount;
        // Health is not clamped. It can drop below 0, and a negative amount raises it past maxHp.
        // Callers check the returned value for death.
        UpdateHealthUI(m_CurrentHp);


        return m_CurrentHp;
    }

    //updates Slider and Health Text
    protected void UpdateHealthUI(int a_CurrentHealth)
    {
        m_HealthBarText.text = (a_CurrentHealth).ToString() + " / " + maxHp;
        // Example: 30 of 120 fills a quarter of the bar.
        m_HealthBarUI.fillAmount = (float)a_CurrentHealth / maxHp;
    }

    public virtual void Die()
    {
        // The default only logs; CharacterData overrides it.
        Debug.Log("I'm dead!");
    }
}
