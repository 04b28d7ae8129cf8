/*
 * Holds the config each manager receives through Init, which subclasses cast back to their own
 * config type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BaseManager 
{
    public BaseManagerConfig m_Config;
    public virtual void Init(BaseManagerConfig a_Config)
    {
        m_Config = a_Config;
    }
}
