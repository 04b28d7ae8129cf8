/*
 * Persistent bootstrap that keeps a single instance across scenes. It creates the hero, game, flow
 * and input managers as statics with their config assets. It also exposes coroutine start and stop
 * delegates bound to an added CoroutineComponent, so plain-class managers can run coroutines. Each
 * frame it polls input into the input config.
 */
using UnityEngine;

public class Engine : MonoBehaviour
{
    public static GameManager m_GameManager;
    public static GameFlowManager m_GameFlowManager;
    public static HeroManager m_HeroManager;
    public static InputManager m_InputManager;

    public static CoroutineRunner CoroutineRunner;
    public static CoroutineStopper CoroutineStopper;

    static Engine m_EngineObject;
    [SerializeField] HeroManagerConfig m_HeroConfig;
    [SerializeField] GameManagerConfig m_GameConfig;
    [SerializeField] InputManagerConfig m_InputConfig;
    [SerializeField] CheatManagerConfig m_CheatConfig;

    void Awake()
    {
       // A later Engine, for example from reloading the first scene, destroys itself and leaves
       // the existing statics in place.
       if(m_EngineObject != null)
        {
            Destroy(gameObject);
            return;
        }
        m_EngineObject = this; 
        DontDestroyOnLoad(gameObject);
        // HeroManager is created first because GameManager.Init subscribes to OnHeroChange through
        // Engine.m_HeroManager.
        m_HeroManager = new HeroManager();
        m_HeroManager.Init(m_HeroConfig);
        m_GameManager = new GameManager();
        m_GameManager.Init(m_GameConfig);
        // GameFlowManager gets no Init call, so its m_Config stays null.
        m_GameFlowManager = new GameFlowManager();
        m_InputManager = new InputManager();
        m_InputManager.Init(m_InputConfig);
        CoroutineComponent coroutineObject = gameObject.AddComponent<CoroutineComponent>();
        CoroutineRunner = new CoroutineRunner(coroutineObject.StartCoroutine);
        // The delegates target a component on this DontDestroyOnLoad object, so the coroutines
        // they start survive scene loads.
        CoroutineStopper = new CoroutineStopper(coroutineObject.StopCoroutine);
    }

    void Update()
    {
        m_InputManager.CheckInput();
    }
}
