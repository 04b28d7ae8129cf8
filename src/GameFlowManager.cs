/*
 * Scene loading for UI and gameplay code. LoadSceneByIndex loads synchronously. The async variants
 * hand a coroutine to Engine.CoroutineRunner, which yields each frame until the operation is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameFlowManager : BaseManager
{
    public Action m_OnSceneChange;
    
    public override void Init(BaseManagerConfig a_Config)
    {
        base.Init(a_Config);
    }
     public void LoadSceneByIndex(int a_SceneIndex)
    {
        SceneManager.LoadScene(a_SceneIndex);
    }

    public void LoadSceneAsync(int a_SceneIndex)
    {
        // The coroutine runs on Engine's CoroutineComponent because this class is not a
        // MonoBehaviour and cannot start coroutines itself.
        Engine.CoroutineRunner(StartLoadSceneAsync(a_SceneIndex));
    }
    public void UnloadSceneAsync(int a_SceneIndex)
    {
        Engine.CoroutineRunner(StartUnloadSceneAsync(a_SceneIndex));
    }

     private IEnumerator StartLoadSceneAsync(int a_SceneIndex)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(a_SceneIndex);
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
    private IEnumerator StartUnloadSceneAsync(int a_SceneIndex)
    {
        AsyncOperation asyncUnload = SceneManager.UnloadSceneAsync(a_SceneIndex);
        // Wait until the asynchronous scene fully unloads
        while (!asyncUnload.isDone)
        {
            yield return null;
        }
    }
}
