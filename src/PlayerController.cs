/*
 * Each frame, reads input from the engine's input config, chooses free or combat mode, cycles the
 * locked target, sets the rigidbody velocity and drives the animator. One timer, reset to 0 when
 * an attack or dash starts and set to 2 by CharacterData when hurt, gates the dash speed window,
 * the movement lock and the attack/dash cooldowns. In combat the player faces and orbits the enemy
 * at EnemyDetector's enemyIndex, so that detector's list and index are shared state. An animation
 * event calls PlayerAttack, which rolls damage through CharacterData.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerController : MonoBehaviour
{
    public enum PlayerState
    {
        FREE,
        COMBAT
    }
    private Collider m_Collider;
    [SerializeField] private Transform m_CamTransform;
    private float m_CamRotationY;
    //-------------------------
    private CharacterData m_CharacterData;
    //character movement
    private PlayerState m_CurrentState;
    private Vector3 m_Direction;
    /// <summary>
    /// Seconds since the last attack or dash started; starting at 1 keeps the dash speed window
    /// (timer at or below 0.2 or 0.24) from applying at spawn.
    /// </summary>
    private float m_Timer = 1;
    private float m_MoveSpeed = 10;
    private bool m_IsDead;
    private float m_DashSpeed;
    private bool m_Dash;
    private bool m_CanMove = true;
    private float m_MoveH;
    private float m_MoveV;
    private float m_MouseWheel;
    private bool m_LeftCLic;
    private bool m_LeftShift;
    private bool m_Space;
    private Vector3 m_DirectionRotation;
    //animation
    private Animator m_Anim;
    //enemy detection
    private EnemyDetector m_EnemyDetectorScript;
    //attack
    [SerializeField] private Transform m_AttackPoint;
    [SerializeField] private float m_AttackRange;
    [SerializeField] private LayerMask m_EnemyLayer;
    //getter
    public PlayerState currentState { get { return m_CurrentState; } }
    public float timer { get { return m_Timer; } set { m_Timer = value; } }
    public bool isDead { get { return m_IsDead; } set { m_IsDead = value; } }
    public bool canMove { get { return m_CanMove; } set { m_CanMove = value; } }
    public Animator anim { get { return m_Anim; } set { m_Anim = value; } }

    private void Awake()
    {
        m_CharacterData = GetComponent<CharacterData>();
        m_EnemyDetectorScript = GetComponent<EnemyDetector>();
        m_DirectionRotation = m_CamTransform.rotation.eulerAngles;
        m_CurrentState = PlayerState.FREE;
        m_Anim = GetComponent<Animator>();
        m_Collider = GetComponent<CapsuleCollider>();
        // With the default move speed of 10 this gives a dash speed of 20.
        m_DashSpeed = m_MoveSpeed * 2;

        
    }

    private void Update()
    {
        // Order matters: the mode is settled before Move uses it, and AnimationController resets
        // the timer after Move, so a dash started this frame only speeds the player up from the
        // next frame.
        m_Timer += Time.deltaTime;
        UpdateInputValue();
        ChangeState();
        ChangeTarget();
        Move();
        AnimationController();

       
        
    }

    private void UpdateInputValue()
    {
        // The config is cast with as; if it is not an InputManagerConfig the cast yields null and
        // the field read throws.
        m_MoveH = (Engine.m_InputManager.m_Config as InputManagerConfig).m_MoveH;
        m_MoveV = (Engine.m_InputManager.m_Config as InputManagerConfig).m_MoveV;
        m_Dash = (Engine.m_InputManager.m_Config as InputManagerConfig).m_SpacePressed;
        m_LeftCLic = (Engine.m_InputManager.m_Config as InputManagerConfig).m_LeftClicPressed;
        m_LeftShift = (Engine.m_InputManager.m_Config as InputManagerConfig).m_LeftShiftPressed;
        m_MouseWheel = (Engine.m_InputManager.m_Config as InputManagerConfig).m_MouseWheel;
    }

    private void Move()
    {
        // An attack clears canMove and zeroes the timer, so movement stays locked for 0.5 seconds;
        // Die also sets isDead, which keeps the lock permanent.
        if (!canMove)
        {
            if (m_Timer > 0.5 && !m_IsDead)
            {
                m_CanMove = true;
            }
            // Zeroing the whole velocity also drops any built-up fall speed while locked.
            m_CharacterData.rigidBody.velocity = Vector3.zero;
            return;
        }
        m_Direction = Vector3.zero;
        //-----------------------------------
        //Movement corespond to state
        if (m_CurrentState == PlayerState.COMBAT)
        {
            //always look at enemy
            transform.LookAt(m_EnemyDetectorScript.enemyInRange[m_EnemyDetectorScript.enemyIndex].transform);
            //forward movement
            m_Direction += m_CamTransform.forward * m_MoveV;
            //normalize
            m_Direction.Normalize();

            // Scales the normalized direction by walk or dash speed and may orbit the target
            // sideways.
            m_Direction = Dash ();
            //gravity #setter
            m_Direction.y = m_CharacterData.rigidBody.velocity.y - 1;

            //move the player #setter
            m_CharacterData.rigidBody.velocity = m_Direction;
        }
        else //if free state
        {
            //player always look at forward direction
            PlayerRotation();
            //forward movement
            if (m_MoveH !=0 || m_MoveV != 0)
            {
                //left and right movement
                m_Direction += m_CamTransform.forward * m_MoveV;
                // Only free mode strafes with camera right; in combat horizontal input orbits the
                // target inside Dash instead.
                m_Direction += m_CamTransform.right * m_MoveH;
            }
            
            

            //normalize
            m_Direction.Normalize();
            //dash magic, // setter
            m_Direction = Dash();
            //gravity #setter
            m_Direction.y = m_CharacterData.rigidBody.velocity.y - 1;

            //move the player #setter
            m_CharacterData.rigidBody.velocity = m_Direction;
        }
    }

    //Speed percentage by time called
    private Vector3 Dash()
    {
        // Because an attack resets the timer and locks movement for 0.5 seconds, the dash speed
        // window can only follow a dash trigger, not an attack.
        if(m_CurrentState == PlayerState.COMBAT)
        {
            if (m_Timer > 0.2)
            {
                m_Direction *= m_MoveSpeed;
                // Orbits the target about a downward axis at moveH times 40 degrees per second; at
                // 60 frames per second with full input that is about 0.67 degrees a frame.
                transform.RotateAround(m_EnemyDetectorScript.enemyInRange[m_EnemyDetectorScript.enemyIndex].transform.position, -Vector3.up, m_MoveH * (m_MoveSpeed * 4f) * Time.deltaTime);
                // The tag is cleared during the dash window and restored afterwards, so anything
                // matching on the Player tag misses the player while dashing.
                gameObject.tag = "Player";
            }

            else
            {
                m_Direction *= m_DashSpeed;
                // Dash orbit runs at moveH times 160 degrees per second.
                transform.RotateAround(m_EnemyDetectorScript.enemyInRange[m_EnemyDetectorScript.enemyIndex].transform.position, -Vector3.up, m_MoveH * (m_DashSpeed * 8f) * Time.deltaTime);
                gameObject.tag = "Untagged";
            }
            return m_Direction;
        }
        
        else
        {
            // Free mode keeps dash speed slightly longer than combat, 0.24 against 0.2 seconds.
            if (m_Timer > 0.24)
            {
                m_Direction *= m_MoveSpeed;
                gameObject.tag = "Player";
            }

            else
            {
                m_Direction *= m_DashSpeed;
                gameObject.tag = "Untagged";
            }
            return m_Direction;
        }
        

    }

    private void PlayerRotation()
    {
        if(m_MoveH != 0 || m_MoveV != 0)
        {
            m_CamRotationY = m_CamTransform.rotation.eulerAngles.y;

            // Offsets the camera yaw by the input direction; only exact values of 1 or -1 match,
            // so with camera yaw 30 and H 1, V -1 the player faces 165, while analog values like
            // 0.5 on both axes keep the camera yaw.
            if (m_MoveH == 1 && m_MoveV == 1)
            {
                m_CamRotationY += 45;
            }
            else if (m_MoveH == -1 && m_MoveV == 1)
            {
                m_CamRotationY -= 45;
            }
            else if (m_MoveH == 1 && m_MoveV == -1)
            {
                m_CamRotationY += 135;
            }
            else if (m_MoveH == -1 && m_MoveV == -1)
            {
                m_CamRotationY -= 135;
            }
            else if (m_MoveH == 1)
            {
                m_CamRotationY += 90;
            }
            else if (m_MoveH == -1)
            {
                m_CamRotationY -= 90;
            }
            else if (m_MoveV == -1)
            {
                m_CamRotationY += 180;
            }

            // Keeps the current roll, clears pitch and applies only the computed yaw.
            m_DirectionRotation = transform.rotation.eulerAngles;
            m_DirectionRotation.x = 0;
            m_DirectionRotation.y = m_CamRotationY;
            transform.rotation = Quaternion.Euler(m_DirectionRotation);
        }
    }

    private void ChangeState()
    {
        // With no enemies in range the mode is forced to free whatever the input.
        if(m_EnemyDetectorScript.enemyInRange.Count == 0)
        {
            m_CurrentState = PlayerState.FREE;
            return;
        }

        // Toggles the mode on every frame the shift flag is true.
        if((Engine.m_InputManager.m_Config as InputManagerConfig).m_LeftShiftPressed)
        {
            if(m_CurrentState == PlayerState.FREE)
            {
                m_CurrentState = PlayerState.COMBAT;
            }
            else
            {
                m_CurrentState = PlayerState.FREE;
            }
        }
    }

    private void ChangeTarget()
    {
        //if there's no enemy around, do nothing
        if(m_CurrentState == PlayerState.FREE)
        {
            return;
        }

        // Wheel up steps to the next enemy and wraps: with three enemies, index 2 goes to 0; wheel
        // down from 0 goes to 2.
        if(m_MouseWheel > 0)
        {
            m_EnemyDetectorScript.enemyIndex++;
            if(m_EnemyDetectorScript.enemyIndex >= m_EnemyDetectorScript.enemyInRange.Count)
            {
                m_EnemyDetectorScript.enemyIndex = 0;
            }
            return;
        }
        else if (m_MouseWheel < 0)
        {
            m_EnemyDetectorScript.enemyIndex -= 1;
            if (m_EnemyDetectorScript.enemyIndex < 0)
            {
                m_EnemyDetectorScript.enemyIndex = m_EnemyDetectorScript.enemyInRange.Count - 1;
            }

            return;
        }
    }

    private void AnimationController()
    {
        //Attack
        if (m_LeftCLic && m_Timer > 1)
        {
            canMove = false;
            m_Anim.SetTrigger("IsAttacking");
            m_Timer = 0;
        }
        if (m_Dash && m_Timer > 1)
        {
            m_Anim.SetTrigger("IsDashing");
            m_Timer = 0;

        }

        if (m_CurrentState == PlayerState.COMBAT)
        {
            // Combat uses animator layer 1 and free mode layer 0, each switched fully on or off.
            m_Anim.SetLayerWeight(1, 1);
            m_Anim.SetLayerWeight(0, 0);

            m_Anim.SetFloat("IsMovingHorizontal", m_MoveH);
            m_Anim.SetFloat("IsMovingVertical", m_MoveV);

            if (m_LeftCLic && m_Timer > 1)
            {
                canMove = false;
                m_Anim.SetTrigger("IsAttacking");
                m_Timer = 0;
            }
            if (m_Dash && m_Timer > 1)
            {
                m_Anim.SetTrigger("IsDashing");
                m_Timer = 0;
            }

        }
        else
        {
            m_Anim.SetLayerWeight(1, 0);
            m_Anim.SetLayerWeight(0, 1);

            if (m_MoveH != 0 || m_MoveV != 0)
            {
                m_Anim.SetBool("IsMoving", true);
            }
            else
            {
                m_Anim.SetBool("IsMoving", false);
            }

        }




    }

    //this method will be called in animation event.
    public void PlayerAttack()
    {
        //we create an array that save enemies that enter our attack range.
        Collider[] enemiesToDamage = Physics.OverlapSphere(m_AttackPoint.position, m_AttackRange, m_EnemyLayer);

        //after creating array, we damage each of the enemies.
        for (int i = 0; i < enemiesToDamage.Length; i++)
        {
            // Damage is rolled separately for each enemy hit; Random.Range with ints excludes the
            // upper bound, so attackMin 5 and attackMax 10 yields 5 to 9.
            int currentDmgDealt = m_CharacterData.DealDamage(m_CharacterData.attackMin, m_CharacterData.attackMax);

            // Every collider on the enemy layer must carry an Enemy component, or GetComponent
            // returns null and the call throws.
            enemiesToDamage[i].GetComponent<Enemy>().TakeDamage(currentDmgDealt);
        }
    }

    /// <summary>
    /// Draws the same sphere PlayerAttack uses for hits, so attack point and range can be tuned in
    /// the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(m_AttackPoint.position, m_AttackRange);
    }
}
