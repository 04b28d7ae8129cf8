/*
 * Manager subclass whose initialization only stores the supplied config through BaseManager.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIManager : BaseManager
{
    public override void Init(BaseManagerConfig a_Config)
    {
        base.Init(a_Config);
    }
    public void EnemyBehavior()
    {
       
    }

    private void PlayerDetector()
    {

    }
}
