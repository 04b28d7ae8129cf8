using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game world in the example's menu scene and plays it with the example's
/// commands; what the stand-in prints on stderr is kept for the test.
/// </summary>
public abstract class Play
{
    readonly StringWriter m_Errors = new StringWriter();

    protected Play()
    {
        Console.SetError(m_Errors);
        Game.Start();
    }

    protected string errors { get { return m_Errors.ToString(); } }
    protected static CharacterData player { get { return Engine.m_GameManager.m_Player; } }
    protected static Enemy[] bugs { get { return GameObject.FindObjectsOfType<Enemy>(); } }

    protected static void Run(params string[] a_Lines)
    {
        Game.Run(a_Lines);
    }

    /// <summary>
    /// The active text of that name, or null.
    /// </summary>
    protected static Text Label(string a_Name)
    {
        return Array.Find(GameObject.FindObjectsOfType<Text>(), a_Text => a_Text.gameObject.name == a_Name);
    }

    protected static void Level()
    {
        Run("button play", "wait 1");
    }

    /// <summary>
    /// Walks toward the bugs until they see the player, then waits for them to come close.
    /// </summary>
    protected static void Engage()
    {
        Run("axis 0 1", "wait 52", "axis 0 0", "wait 90");
    }

    protected static void KillBugs()
    {
        for (int i = 0; i < 12 && Array.Exists(bugs, a_Bug => a_Bug.currentHp > 0); i++)
        {
            Run("click", "wait 55");
        }
    }
}
