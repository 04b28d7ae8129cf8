// The editor's part of the host: it builds in code the assets and the two scenes that the editor
// would have held, with the serialized fields set as the inspector would set them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer: the hero's attacks test 1 &lt;&lt; 8 = 256, the
    /// enemies, and the bugs' test 1 &lt;&lt; 9 = 512, the player.
    /// </summary>
    const int ENEMY_LAYER = 8;
    const int PLAYER_LAYER = 9;

    /// <summary>
    /// The buttons of the loaded scene, by name, wired as the scene wires them.
    /// </summary>
    public static Dictionary<string, Action> m_Buttons = new Dictionary<string, Action>();

    static HeroManagerConfig m_HeroConfig;
    static GameManagerConfig m_GameConfig;
    static InputManagerConfig m_InputConfig;
    static CheatManagerConfig m_CheatConfig;

    /// <summary>
    /// Makes the assets of a new game world and registers the menu (0) and the level (1).
    /// </summary>
    public static void Register()
    {
        // Fresh configs on each call, so a new world shares no asset state with the one before.
        m_HeroConfig = new HeroManagerConfig();
        m_InputConfig = new InputManagerConfig();
        m_CheatConfig = new CheatManagerConfig();
        m_GameConfig = new GameManagerConfig();
        // The Commoner has three levels and the Knight two; (100, 100, 10, 16) means 100
        // experience to the next level, 100 health, attacks of 10 to 16.
        m_GameConfig.m_Commoner = Hero("Roturier", Class("Roturier", (100, 100, 10, 16), (150, 120, 12, 18), (200, 150, 15, 21)));
        m_GameConfig.m_Knight = Hero("Chevalier", Class("Chevalier", (300, 200, 20, 30), (400, 250, 25, 35)));
        GameObject damagePopUp = EngineHost.Prefab("DamagePopUp");
        damagePopUp.AddComponent<Text>();
        damagePopUp.AddComponent<DamagePopUp>();
        m_GameConfig.m_DamagePopUp = damagePopUp.transform;
        SceneManager.AddScene(0, BuildMenu);
        SceneManager.AddScene(1, BuildLevel);
    }

    /// <summary>
    /// Each level entry is (experience to the next level, maximum health, attack min, attack max).
    /// </summary>
    static PlayerData Class(string a_Name, params (int, int, int, int)[] a_Levels)
    {
        PlayerData data = new PlayerData { m_Name = a_Name, m_LevelStats = new List<PlayerData.LevelStats>() };
        foreach ((int next, int health, int attackMin, int attackMax) in a_Levels)
        {
            data.m_LevelStats.Add(new PlayerData.LevelStats { m_NextLevelExperience = next, m_MaxHealth = health, m_AttackMin = attackMin, m_AttackMax = attackMax });
        }
        return data;
    }

    static GameObject Hero(string a_Name, PlayerData a_Class)
    {
        GameObject hero = EngineHost.Prefab(a_Name);
        hero.tag = "Player";
        hero.layer = PLAYER_LAYER;
        // Offsets are added to the hero's position in world axes: the cameras sit 5 behind it, the
        // attack point 1 in front.
        GameObject camera = Node("Camera", hero, 0, 0, -5);
        camera.AddComponent<Camera>();
        camera.AddComponent<CinemachineBrain>();
        CinemachineVirtualCamera freeCam = Node("CameraLibre", hero, 0, 0, -5).AddComponent<CinemachineVirtualCamera>();
        CinemachineVirtualCamera combatCam = Node("CameraCombat", hero, 0, 0, -5).AddComponent<CinemachineVirtualCamera>();
        GameObject attackPoint = Node("PointAttaque", hero, 0, 0, 1);
        Set(hero.AddComponent<CharacterData>(), "m_Class", a_Class);
        // FieldInfo.SetValue applies no user-defined conversion, so the mask is cast to LayerMask
        // here rather than passed as an int.
        Set(hero.AddComponent<PlayerController>(), "m_CamTransform", camera.transform, "m_AttackPoint", attackPoint.transform,
            "m_AttackRange", 1.5f, "m_EnemyLayer", (LayerMask)(1 << ENEMY_LAYER));
        hero.AddComponent<EnemyDetector>();
        Set(hero.AddComponent<CameraController>(), "m_FreeCam", freeCam, "m_CombatCam", combatCam);
        hero.AddComponent<Rigidbody>();
        hero.AddComponent<Animator>().AddEvent("IsAttacking", "PlayerAttack");
        hero.AddComponent<CapsuleCollider>();
        return hero;
    }

    static void AddEngine()
    {
        // Each scene gets its own Engine, fed the same configs that Register made.
        Set(Node("Engine").AddComponent<Engine>(), "m_HeroConfig", m_HeroConfig, "m_GameConfig", m_GameConfig,
            "m_InputConfig", m_InputConfig, "m_CheatConfig", m_CheatConfig);
    }

    static void BuildMenu()
    {
        AddEngine();
        Label("Titre", null, "Menu principal");
        ButtonBehavior buttons = Node("Boutons").AddComponent<ButtonBehavior>();
        // Replaces the previous scene's map, so only this scene's buttons answer.
        m_Buttons = new Dictionary<string, Action>
        {
            ["play"] = () => buttons.LoadSceneByIndex(1),
            ["quit"] = buttons.QuitGame,
        };
    }

    static void BuildLevel()
    {
        AddEngine();
        GameObject canvas = Node("Canevas");
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.m_PlayerHealthText = Label("Vie", canvas);
        ui.m_PlayerHealthBarSlider = Node("BarreVie", canvas).AddComponent<Image>();
        ui.m_PlayerExperienceText = Label("Experience", canvas);
        ui.m_PlayerExperienceSlider = Node("BarreExperience", canvas).AddComponent<Image>();
        ui.m_PlayerLevelText = Label("Niveau", canvas);
        GameObject popUp = Panel("PopUp", canvas, null);
        GameObject tracker = Panel("SuiviQuete", canvas, null);
        Set(ui, "m_PopUpScreen", popUp, "m_PopUpText", Label("TextePopUp", popUp), "m_QuestFollowerGO", tracker,
            "m_QuestFollowerText", Label("TexteSuiviQuete", tracker));
        ui.m_QuestPanel = Panel("FenetreQuete", canvas, "Nouvelle quête");
        ui.m_GameOverScreen = Panel("FinDePartie", canvas, "Vous êtes mort");
        ui.m_PauseScreen = Panel("Pause", canvas, "Pause");
        ui.m_PlayerStatScreen = Panel("Statistiques", canvas, "Statistiques");
        ui.m_PlayerStatsText = Label("TexteStatistiques", ui.m_PlayerStatScreen);
        Node("PauseGame").AddComponent<PauseGame>();

        // The hero is a copy of the Commoner prefab at the origin; the bugs stand 20 ahead of it
        // and 3 apart.
        GameObject.Instantiate(m_GameConfig.m_Commoner, Vector3.zero, Quaternion.identity);
        Bug("Insecte A", -1.5f, 20);
        Bug("Insecte B", 1.5f, 20);

        GameObject giver = Node("DonneurDeQuete", null, -10, 0, 0);
        giver.AddComponent<CapsuleCollider>().isTrigger = true;
        QuestGiver questGiver = giver.AddComponent<QuestGiver>();
        // Two kills match the two bugs placed above; one bug's 120 experience already passes the
        // Commoner's first threshold of 100.
        questGiver.m_Quest = new Quest
        {
            m_Title = "Chasse aux insectes",
            m_Description = "Les insectes du champ menacent le village. Tuez-en deux.",
            m_ExperienceReward = 250,
            m_Goal = new QuestGoal { m_GoalType = GoalType.KILL, m_RequireAmount = 2 },
        };
        Set(questGiver, "m_QuestScreen", ui.m_QuestPanel, "m_Light", Node("Lumiere", giver, 0, 3, 0), "m_QuestTitle", Label("TitreQuete", ui.m_QuestPanel),
            "m_QuestDescription", Label("DescriptionQuete", ui.m_QuestPanel), "m_QuestReward", Label("RecompenseQuete", ui.m_QuestPanel));

        GameObject portal = Node("PortailDeClasse", null, 0, 0, -12);
        portal.AddComponent<CapsuleCollider>().isTrigger = true;
        Set(portal.AddComponent<ChangeClasse>(), "m_NewClasse", m_GameConfig.m_Knight);

        GameObject quad = Node("Quad", null, 0, 0, 30);
        quad.AddComponent<MeshFilter>();
        QuadMesh scriptedQuad = quad.AddComponent<QuadMesh>();
        scriptedQuad.width = 1;
        scriptedQuad.height = 2;

        ButtonBehavior buttons = Node("Boutons").AddComponent<ButtonBehavior>();
        // Pause and resume both call CallPauseGame; they differ only in showing or hiding the
        // pause screen.
        m_Buttons = new Dictionary<string, Action>
        {
            ["pause"] = () => { UIManager.m_Instance.m_PauseScreen.SetActive(true); buttons.CallPauseGame(); },
            ["resume"] = () => { UIManager.m_Instance.m_PauseScreen.SetActive(false); buttons.CallPauseGame(); },
            ["stats"] = () => { UIManager.m_Instance.m_PlayerStatScreen.SetActive(true); buttons.UpdatePlayerStatsUI(); },
            ["menu"] = () => buttons.LoadSceneByIndex(0),
            ["accept"] = questGiver.AcceptQuest,
            ["quit"] = buttons.QuitGame,
        };
    }

    static void Bug(string a_Name, float a_X, float a_Z)
    {
        GameObject bug = Node(a_Name, null, a_X, 0, a_Z);
        bug.layer = ENEMY_LAYER;
        GameObject canvas = Node("CanevasInsecte", bug, 0, 2, 0);
        GameObject attackPoint = Node("PointAttaque", bug, 0, 0, 1);
        NavMeshAgent agent = bug.AddComponent<NavMeshAgent>();
        agent.speed = 5;
        // The bug stops 2 from its target, within the 2.5 reached by its attack point 1 in front
        // plus its range of 1.5.
        agent.stoppingDistance = 2;
        Set(bug.AddComponent<Enemy>(), "m_Canvas", canvas, "m_EnemyMaxHp", 30, "ExperienceReward", 120, "m_EnemyAttackMin", 4, "m_EnemyAttackMax", 8,
            "m_HealthBarUI", Node("BarreVieInsecte", canvas).AddComponent<Image>(), "m_HealthBarText", Label("VieInsecte", canvas));
        Set(bug.AddComponent<EnemyBehavior>(), "m_Type", EnemyType.BUG, "m_AttackPoint", attackPoint.transform, "m_AttackRange", 1.5f,
            "m_PlayerLayer", (LayerMask)(1 << PLAYER_LAYER));
        bug.AddComponent<Animator>().AddEvent("IsAttacking", "Attack");
        bug.AddComponent<Rigidbody>();
        bug.AddComponent<CapsuleCollider>();
    }

    static GameObject Node(string a_Name, GameObject a_Parent = null, float a_X = 0, float a_Y = 0, float a_Z = 0)
    {
        GameObject node = new GameObject(a_Name);
        if (a_Parent != null)
        {
            node.transform.parent = a_Parent.transform;
        }
        // The position is the parent's position plus the offset in world axes, not turned by the
        // parent's rotation.
        node.transform.position = (a_Parent == null ? Vector3.zero : a_Parent.transform.position) + new Vector3(a_X, a_Y, a_Z);
        return node;
    }

    static Text Label(string a_Name, GameObject a_Parent, string a_Text = "")
    {
        Text label = Node(a_Name, a_Parent).AddComponent<Text>();
        label.text = a_Text;
        return label;
    }

    /// <summary>
    /// A hidden screen, with its title when it has one.
    /// </summary>
    static GameObject Panel(string a_Name, GameObject a_Parent, string a_Title)
    {
        GameObject panel = Node(a_Name, a_Parent);
        panel.SetActive(false);
        if (a_Title != null)
        {
            // The title label is named after its panel, so "Pause" gets "TitrePause".
            Label("Titre" + a_Name, panel, a_Title);
        }
        return panel;
    }

    /// <summary>
    /// Sets serialized fields by name, as the inspector does: pairs of a name and a value.
    /// </summary>
    static void Set(object a_Target, params object[] a_Fields)
    {
        // Arguments go by pairs; an odd count throws on the missing last value.
        for (int i = 0; i < a_Fields.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks up the base types, so fields declared in a parent class are found too; a name
            // no type declares throws once the walk passes object.
            for (Type type = a_Target.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)a_Fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            field.SetValue(a_Target, a_Fields[i + 1]);
        }
    }
}
