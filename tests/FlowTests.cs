/*
 * Checks game flow outside combat: pausing and resuming, leaving for the menu and coming back,
 * loading and unloading scenes, the level's scripted quad mesh and the quest window. Pausing is
 * observed through the pause screen, Time.timeScale, the cursor state and a bug that stops moving.
 * Across scene changes the Engine, its GameManager and the UIManager must stay the same objects
 * while the player is a new one.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests : Play
{
    [Fact]
    public void EscapeAndTheButtonsPauseAndResume()
    {
        Level();
        Run("axis 0 1", "wait 60", "axis 0 0");
        UIManager.m_Instance.CallPopUpScreen("message");
        Run("press Escape");
        Assert.True(UIManager.m_Instance.m_PauseScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The bug was moving before the pause, so its position holding through 200 waits shows the
        // pause works, and its change one wait after resuming shows time runs again.
        Vector3 bug = bugs[0].transform.position;
        Run("button stats", "wait 200");
        Assert.Equal(bug, bugs[0].transform.position);
        // The message raised before pausing is still shown after pausing and opening the stats.
        Assert.Equal("message", Label("TextePopUp").text);

        Run("press Escape");
        Assert.False(UIManager.m_Instance.m_PauseScreen.activeSelf);
        Assert.False(UIManager.m_Instance.m_PlayerStatScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("wait 1");
        Assert.NotEqual(bug, bugs[0].transform.position);

        Run("button pause");
        Assert.True(UIManager.m_Instance.m_PauseScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Run("button resume");
        Assert.False(UIManager.m_Instance.m_PauseScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("", errors);
    }

    [Fact]
    public void TheEngineAndTheUILiveOnAcrossScenes()
    {
        Engine engine = Assert.Single(GameObject.FindObjectsOfType<Engine>());
        GameManager manager = Engine.m_GameManager;
        Level();
        UIManager ui = UIManager.m_Instance;
        CharacterData first = player;

        Run("button menu");
        Assert.Equal(0, SceneManager.activeSceneIndex);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Going to the menu destroys the level's player, which the Object overload of == reports
        // as null.
        Assert.True(first == null);
        Run("button play", "wait 1");
        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.Same(engine, Assert.Single(GameObject.FindObjectsOfType<Engine>()));
        Assert.Same(ui, Assert.Single(GameObject.FindObjectsOfType<UIManager>()));
        Assert.Same(manager, Engine.m_GameManager);
        Assert.NotNull(player);
        Assert.Same(player, ui.m_player);

        Run("button quit");
        Assert.True(EngineHost.quitting);
        Assert.Equal("", errors);
    }

    [Fact]
    public void LoadSceneAsyncLoadsTheLevelAndTheOnlySceneCannotBeUnloaded()
    {
        Engine.m_GameFlowManager.LoadSceneAsync(1);
        Run("wait 2");
        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.NotNull(player);
        Assert.Equal("", errors);

        Engine.m_GameFlowManager.UnloadSceneAsync(1);
        Run("wait 1");
        // The only loaded scene cannot be unloaded: the attempt shows up as a
        // NullReferenceException among the errors, and scene 1 stays active.
        Assert.Contains("NullReferenceException", errors);
        Assert.Equal(1, SceneManager.activeSceneIndex);
    }

    [Fact]
    public void TheQuadGetsItsScriptedMesh()
    {
        Level();
        Mesh mesh = Assert.Single(GameObject.FindObjectsOfType<MeshFilter>()).mesh;
        Assert.Equal("ScriptedMesh", mesh.name);
        // A 2 by 4 quad centred on the origin in the xy plane, corners counterclockwise from the
        // bottom left seen from +z, each matched to the same uv corner; triangles 0-1-2 and 0-2-3
        // split it along the 0 to 2 diagonal.
        Assert.Equal(new[] { new Vector3(-1, -2, 0), new Vector3(1, -2, 0), new Vector3(1, 2, 0), new Vector3(-1, 2, 0) }, mesh.vertices);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) }, mesh.uv);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        Assert.All(mesh.normals, a_Normal => Assert.Equal(Vector3.forward, a_Normal));
    }

    [Fact]
    public void EscapeClosesTheQuestWindowFirst()
    {
        Level();
        // Walking left for 50 waits opens the quest panel, as the next assert checks; Escape then
        // closes only that panel and does not pause.
        Run("axis -1 0", "wait 50", "axis 0 0");
        Assert.True(UIManager.m_Instance.m_QuestPanel.activeSelf);
        Run("press Escape");
        Assert.False(UIManager.m_Instance.m_QuestPanel.activeSelf);
        Assert.False(UIManager.m_Instance.m_PauseScreen.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }
}
