/*
 * Loads the main menu scene in the background and shows its progress on a progress bar each frame.
 */
using JaltaBex.Client;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenePreloaderController : MonoBehaviour
{
    public ProgressLineController ProgressLine;
    AsyncOperation _loadAsyncOperation;

    // Use this for initialization
    void Start()
    {
        ProgressLine.setPercValue(0f, true);
        _loadAsyncOperation = SceneManager.LoadSceneAsync("MainMenuScene");
    }

    // Update is called once per frame
    void Update()
    {
        if (_loadAsyncOperation != null)
        {
            if (_loadAsyncOperation.isDone)
            {
                ProgressLine.setPercValue(1f, true);
                // Nulling the operation stops the per-frame updates once the bar has been set to
                // full.
                _loadAsyncOperation = null;
            }
            else
            {
                Debug.Log(_loadAsyncOperation.progress);
                ProgressLine.setPercValue(_loadAsyncOperation.progress, true);
            }
        }
      
    }
}
