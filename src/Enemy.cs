/*
 * Enemy unit that copies its inspector stats into the Unit base and tracks the current hero
 * through HeroManagerConfig.OnHeroChange. It keeps its health canvas turned toward that hero's
 * camera. Taking damage plays the hurt animation and spawns a damage popup before the base damage
 * logic runs. A result at or below zero calls Die, which updates the quest, plays the death
 * animation, leaves the player's detector list, grants experience and removes the object five
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : Unit
{
    [SerializeField] GameObject m_Canvas;
    [SerializeField] int m_EnemyMaxHp;
    [SerializeField] int ExperienceReward;
    [SerializeField] int m_EnemyAttackMin;
    [SerializeField] int m_EnemyAttackMax;

    Transform m_Target;
    Coroutine m_Countdown;
    EnemyDetector m_EnemyDetector;

    EnemyBehavior m_Behavior;
    public EnemyDetector enemyDetector { get => m_EnemyDetector; set => m_EnemyDetector = value; }

    protected override void Awake()
    {
        // Health is assigned before base.Awake runs, and the attack range is assigned after it.
        maxHp = m_EnemyMaxHp;
        currentHp = maxHp;
        base.Awake();
        attackMin = m_EnemyAttackMin;
        attackMax = m_EnemyAttackMax;

        m_Behavior = GetComponent<EnemyBehavior>();
        (Engine.m_HeroManager.m_Config as HeroManagerConfig).OnHeroChange += SetTarget;
    }
    protected override void Start()
    {
        base.Start();
    }

    private void OnDestroy()
    {
        (Engine.m_HeroManager.m_Config as HeroManagerConfig).OnHeroChange -= SetTarget;
    }

    private void LateUpdate()
    {
        // Looking at the canvas position plus the camera's forward direction, with the camera's
        // up, turns the canvas the same way as the camera. m_Target is set only by SetTarget, so
        // this relies on OnHeroChange having fired.
        m_Canvas.transform.LookAt(m_Canvas.transform.position + m_Target.transform.rotation * Vector3.forward, m_Target.transform.rotation * Vector3.up);
    }

    void SetTarget(GameObject a_Player)
    {
        // Stores the transform of the first Camera found under the new hero, not the hero's own
        // transform.
        m_Target = a_Player.GetComponentInChildren<Camera>().transform;
    }
    public override int TakeDamage(int a_Amount)
    {
        m_Behavior.anim.SetTrigger("IsHurted");

        DamagePopUp.Create(m_Canvas, a_Amount);

        int damageTaken = base.TakeDamage(a_Amount);
        // A value at or below zero from base.TakeDamage is what kills the enemy, and the health
        // bar is then forced to 0.
        if(damageTaken <= 0)
        {
            UpdateHealthUI(0);
            Die();       
        }
        return damageTaken;
    }

    public override void Die()
    {
        if(Engine.m_GameManager.m_Quest != null)
        {
            Engine.m_GameManager.QuestUpdate();
        }

        m_Behavior.anim.SetBool("IsDead", true);
        // Removes this enemy from the player's detector list so it no longer counts as in range.
        m_EnemyDetector.enemyInRange.Remove(gameObject);
        m_Behavior.isDead = true;
        GetComponent<Collider>().enabled = false;
        rigidBody.isKinematic = true;
        // The experience goes to the CharacterData that EnemyBehavior got from the last hero
        // change.
        m_Behavior.playerData.ExperienceGain(ExperienceReward);
        m_Countdown = StartCoroutine(Countdown());
    }

    /// <summary>
    /// The canvas hides one second after death, and the object is destroyed four seconds after
    /// that.
    /// </summary>
    IEnumerator Countdown()
    {
        yield return new WaitForSeconds(1);
        m_Canvas.SetActive(false);
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }
}
