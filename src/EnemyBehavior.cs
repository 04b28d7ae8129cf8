/*
 * Drives an enemy of type BUG each frame. Beyond m_LookRadius from the player, it walks back to
 * its spawn point and leaves the player's EnemyDetector list. Within that radius, it chases the
 * player and joins the list once. Inside the NavMeshAgent stopping distance, it attacks about once
 * per second and turns toward the player between attacks. The player, its CharacterData and its
 * EnemyDetector arrive through FindPlayer on OnHeroChange, which also passes the detector to the
 * Enemy component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public class EnemyBehavior : MonoBehaviour
{
    [SerializeField] EnemyType m_Type;

    [Header("Move")]
    [SerializeField] float m_LookRadius = 10;
    /// <summary>
    /// Starts at 1, so the first frame within stopping distance passes the one-second check and
    /// attacks at once.
    /// </summary>
    float m_Timer = 1;

    [Header("Attack")]
    [SerializeField] Transform m_AttackPoint;
    [SerializeField] float m_AttackRange;
    [SerializeField] LayerMask m_PlayerLayer;

    Vector3 m_StartingPosition;

    Enemy m_EnemyScript;

    GameObject m_Player;  
    CharacterData m_PlayerData;
    
    Animator m_Anim;
    NavMeshAgent m_Nav;
    bool m_IsDead;

    EnemyDetector m_EnemyDetector;

    public GameObject player { get => m_Player;}
    public CharacterData playerData { get => m_PlayerData;}
    public Animator anim { get => m_Anim;}
    public bool isDead { get => m_IsDead; set => m_IsDead = value; }

    /// <summary>
    /// BugBehavior reads m_Player and m_EnemyDetector, so it relies on FindPlayer having run
    /// through this subscription.
    /// </summary>
    private void Awake()
    {
        (Engine.m_HeroManager.m_Config as HeroManagerConfig).OnHeroChange += FindPlayer;

        m_Nav = GetComponent<NavMeshAgent>();
        m_EnemyScript = GetComponent<Enemy>();
        m_Anim = GetComponent<Animator>();
        // The spawn position is where the enemy walks back to once the player leaves its radius.
        m_StartingPosition = transform.position;
    }
    /// <summary>
    /// Records whether this enemy is in the detector list, so Add runs once per entry into range
    /// rather than every frame.
    /// </summary>
    bool InList;
    private void Update()
    {
        if (m_Type == EnemyType.BUG)
        {
            BugBehavior();
        }
    }

    void BugBehavior()
    {
        // Die sets this flag, after which the enemy no longer moves or attacks.
        if (m_IsDead)
            return;

        float distance = Vector3.Distance(m_Player.transform.position, transform.position);

        if (distance > m_LookRadius)
        {
            // This Remove runs on every frame out of range, while Add is guarded by InList.
            m_EnemyDetector.enemyInRange.Remove(gameObject);
            InList = false;
            // Within the agent's stopping distance of the spawn point the enemy idles; otherwise
            // it keeps walking home.
            if (Vector3.Distance(transform.position, m_StartingPosition) <= m_Nav.stoppingDistance)
            {
                m_Anim.SetBool("IsMoving", false);
            }
            else
            {
                m_Anim.SetBool("IsMoving", true);
                m_Nav.SetDestination(m_StartingPosition);
            }

        }
        else
        {
            m_Nav.SetDestination(m_Player.transform.position);
            m_Anim.SetBool("IsMoving", true);
            if(!InList)
            { 
            m_EnemyDetector.enemyInRange.Add(gameObject);
            InList = true;
            }
            // Example: after an attack m_Timer is 0, and it reaches 1 after one second in range,
            // so attacks come about once per second. The frames in between rotate the enemy toward
            // the player.
            if (distance <= m_Nav.stoppingDistance)
            {
                m_Timer += Time.deltaTime;
                m_Anim.SetBool("IsMoving", false);
                if (m_Timer >= 1)
                {
                    m_Timer = 0;
                    m_Anim.SetTrigger("IsAttacking");
                }

                else
                {
                    FaceTarget();
                }
            }
        }
    }

    void FaceTarget()
    {
        Vector3 direction = (m_Player.transform.position - transform.position).normalized;
        // Zeroing the vertical component keeps the enemy upright when the player is higher or
        // lower.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        // A Slerp factor of deltaTime times 5 closes part of the angle each frame instead of
        // snapping to it.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
    }

    public void Attack()
    {
        // Damage is rolled once for each overlapping collider on m_PlayerLayer and applied to the
        // stored player's CharacterData, not to the collider that was hit.
        Collider[] hitCollider = Physics.OverlapSphere(m_AttackPoint.position, m_AttackRange, m_PlayerLayer);

        foreach (var collider in hitCollider)
        {
            int damage = m_EnemyScript.DealDamage(m_EnemyScript.attackMin, m_EnemyScript.attackMax);
            m_PlayerData.TakeDamage(damage);
        }

    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, m_LookRadius);
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(m_AttackPoint.position, m_AttackRange);
    }
    
    void FindPlayer(GameObject a_Player)
    {
        m_Player = a_Player;
        m_EnemyDetector = m_Player.GetComponent<EnemyDetector>();
        m_PlayerData = m_Player.GetComponent<CharacterData>();
        // Enemy.Die uses this detector to remove the enemy from the in-range list.
        m_EnemyScript.enemyDetector = player.GetComponent<EnemyDetector>();

    }

    /// <summary>
    /// Unsubscribes from the persistent config event, as Enemy does for its SetTarget handler.
    /// </summary>
    private void OnDestroy()
    {
        (Engine.m_HeroManager.m_Config as HeroManagerConfig).OnHeroChange -= FindPlayer;
    }
}
