/*
 * Samples keyboard and mouse input once per frame, called from Engine.Update, and writes the
 * results into the InputManagerConfig asset, where scripts such as PauseGame read them.
 */
using UnityEngine;

public class InputManager : BaseManager
{
    public override void Init(BaseManagerConfig a_Config)
    {
        base.Init(a_Config);
    }

    /// <summary>
    /// The GetKeyDown and GetMouseButtonDown results are true only on the frame of the press, so
    /// readers see each press for one frame.
    /// </summary>
    public void CheckInput()
    {
        (m_Config as InputManagerConfig).m_MoveH = Input.GetAxisRaw("Horizontal");
        (m_Config as InputManagerConfig).m_MoveV = Input.GetAxisRaw("Vertical");

        (m_Config as InputManagerConfig).m_SpacePressed = Input.GetKeyDown(KeyCode.Space);
        (m_Config as InputManagerConfig).m_LeftShiftPressed = Input.GetKeyDown(KeyCode.LeftShift);
        (m_Config as InputManagerConfig).m_EscapeIsPressed = Input.GetKeyDown(KeyCode.Escape);

        (m_Config as InputManagerConfig).m_MouseWheel = Input.GetAxisRaw("Mouse ScrollWheel");
        (m_Config as InputManagerConfig).m_LeftClicPressed = Input.GetMouseButtonDown(0);
        (m_Config as InputManagerConfig).m_RightClicPressed = Input.GetMouseButtonDown(1);
    }
}
