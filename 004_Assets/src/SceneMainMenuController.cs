/*
 * Button handler that asks the global scene changer to go to the alley.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneMainMenuController : MonoBehaviour
{
    public void ToAlleyScene()
    {
        GlobalsController.Instance.sceneChangerController.MainMenuToAlley();
    }
}
