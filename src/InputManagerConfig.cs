/*
 * Per-frame input snapshot written by InputManager.CheckInput and read from the asset by gameplay
 * scripts; the bool fields mark presses made on that frame.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "InputManagerConfig", menuName = "Manager Config/Input Config")]
public class InputManagerConfig : BaseManagerConfig
{
    public float m_MoveH;
    public float m_MoveV;

    public bool m_SpacePressed;
    public bool m_LeftShiftPressed;
    public bool m_EscapeIsPressed;

    public float m_MouseWheel;
    public bool m_LeftClicPressed;
    public bool m_RightClicPressed;
}
