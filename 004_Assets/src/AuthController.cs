using UnityEngine;

/// <summary>
/// Main menu sign-in choices.
/// </summary>
public class AuthController : MonoBehaviour
{
    /// <summary>
    /// Playing as a guest is the ordinary way in: with no social account stored, the sign-in
    /// asks the server for a guest token.
    /// </summary>
    public void PlayGuest()
    {
        GlobalsController.Instance.sceneChangerController.MainMenuToAlley();
    }
}
