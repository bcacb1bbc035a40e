using UnityEngine;
using UnityEngine.SceneManagement;

#if UNITY_EDITOR
using UnityEditor;

#endif
using UnityEngine.UI;
using JaltaBex.Client;

public class WindowServerErrorController : MonoBehaviour
{
    public Text State;
    public Button RetryButton;

    private const string INTERNET_PROBLEM = "INTERNET PROBLEM";
    private const string SERVER_UNAVAILABLE = "SERVER UNAVAILABLE";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Canvas canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
    }

    public void Init()
    {
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }

    public void Retry()
    {
        RetryButton.interactable = false;
    }

    public void StatusInternetProblem()
    {
        State.text = INTERNET_PROBLEM;
        RetryButton.interactable = true;
    }

    public void StatusServerUnavailable()
    {
        State.text = SERVER_UNAVAILABLE;
        RetryButton.interactable = true;
    }

    public void Close(bool isForce = true)
    {
        if (isForce)
            closeForce();
    }


    private void closeForce()
    {
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {

    }
}
