/*
 * Connection-error popup that survives scene loads; the status methods set its text and enable
 * Retry, and Retry only disables the button until a status method enables it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowInternetErrorController : MonoBehaviour
{
    public Text State;
    public Button RetryButton;

    private const string INTERNET_PROBLEM = "INTERNET PROBLEM";
    private const string BAD_INTERNET = "BAD INTERNET CONNECTION";

    private void Awake()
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
        Destroy(gameObject);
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

    public void StatusBadInternet()
    {
        State.text = BAD_INTERNET;
        RetryButton.interactable = true;
    }

    /// <summary>
    /// With isForce false nothing happens; a call to Close() with no arguments binds to the
    /// parameterless overload, which destroys the object.
    /// </summary>
    public void Close(bool isForce = true)
    {
        if (isForce)
        {
            closeForce();
        }
    }

    private void closeForce()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
		
    }
}
