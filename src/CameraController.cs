/*
 * Each frame, picks between two Cinemachine virtual cameras from the state of the PlayerController
 * on the same object. In COMBAT with a target set, the combat camera wins and looks at the target;
 * in any other state, the free camera wins.
 */
using UnityEngine;
using Cinemachine;

public class CameraController : MonoBehaviour
{
    [SerializeField] CinemachineVirtualCamera m_FreeCam;
    [SerializeField] CinemachineVirtualCamera m_CombatCam;

    GameObject m_Target;
    public GameObject target { get => m_Target; set => m_Target = value; }

    PlayerController m_PlayerControllerScript;
    private void Awake()
    {
        m_PlayerControllerScript = GetComponent<PlayerController>();
    }
    void Update()
    {
        CameraBehavior(m_Target); 
    }
    void CameraBehavior(GameObject a_Enemy = null)
    {
         if(m_PlayerControllerScript.currentState == PlayerController.PlayerState.COMBAT)
        {
            // In combat with no target, the priorities are left as the last frame set them.
            if (m_Target != null)
            {
                // Cinemachine makes the camera with the higher Priority live, so 11 over 10
                // selects the combat camera.
                m_FreeCam.Priority = 10;
                m_CombatCam.Priority = 11;
                m_CombatCam.m_LookAt = a_Enemy.transform;
            }
        }
        else
        {
            m_CombatCam.Priority = 10;
            m_FreeCam.Priority = 11;
        }
    }
}
