using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using JaltaBex.Client;

public class BuildSceneStarter : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Opens the scene at build index 0 at once.
        SceneManager.LoadScene(0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
