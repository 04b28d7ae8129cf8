using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the enemies in range and the chosen index. PlayerController reads the same index to face,
/// orbit and cycle targets.
/// </summary>
public class EnemyDetector : MonoBehaviour
{
    [SerializeField] private float m_DetectionRadius;
    private List<GameObject> m_EnemyInRange = new List<GameObject>();
    private int m_EnemyIndex;
    private CameraController m_CameraControllerScript;
    //---------------------------------------
    //getter
    public List<GameObject> enemyInRange { get { return m_EnemyInRange; } set { m_EnemyInRange = value; } }
    public int enemyIndex { get { return m_EnemyIndex; } set { m_EnemyIndex = value; } }

    private void Awake()
    {
        m_CameraControllerScript = GetComponent<CameraController>();
    }

    private void FixedUpdate()
    {
        SetCamTarget();
    }

    private void SetCamTarget()
    {
        // Resetting to 0 makes targeting restart at the first entry when enemies come back
        // into range, or when the target has left the list (it died or walked out of range).
        if (m_EnemyIndex >= m_EnemyInRange.Count)
        {
            m_EnemyIndex = 0;
        }
        if (m_EnemyInRange.Count == 0)
        {
            m_CameraControllerScript.target = null;
            return;
        }
        else
        {
            m_CameraControllerScript.target = m_EnemyInRange[m_EnemyIndex].gameObject;
            return;
        }
    }
}
