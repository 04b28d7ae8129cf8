/*
 * Checks that the menu scene creates the managers with an InputManagerConfig, and that Play loads
 * scene 1 with the tagged player as the game's player and the cursor hidden and locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void TheMenuMakesTheManagersAndPlayBringsUpTheLevel()
    {
        Assert.Equal(0, SceneManager.activeSceneIndex);
        Assert.NotNull(Engine.m_GameManager);
        Assert.NotNull(Engine.m_GameFlowManager);
        Assert.NotNull(Engine.m_HeroManager);
        Assert.IsType<InputManagerConfig>(Engine.m_InputManager.m_Config);

        Level();

        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.Same(GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterData>(), player);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal("", errors);
    }
}
