/*
 * Menu button handlers: StartGame loads the scene at build index 1 asynchronously in a coroutine,
 * and QuitGame exits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void StartGame()
    {
        StartCoroutine(AsyncLoad(1));

    }
    public void QuitGame()
    {
        Application.Quit();
    }

    private IEnumerator AsyncLoad(int scene)
    {
        var asyncOp = SceneManager.LoadSceneAsync(scene);

        asyncOp.allowSceneActivation = true;
        // Progress is logged every 0.2 seconds until loading completes; the scene switches as soon
        // as loading finishes because activation is allowed.
        while (!asyncOp.isDone)
        {
            yield return new WaitForSeconds(.2f);
            Debug.Log(asyncOp.progress);
        }
    }
}
