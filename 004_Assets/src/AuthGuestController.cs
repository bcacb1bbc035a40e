/*
 * Enables the OK button at start; a play click hands guest sign-in to the assigned AuthController.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuthGuestController : MonoBehaviour
{
    public AuthController authController;
    public Button okButton;

    private void Start()
    {
        okButton.interactable = true;
    }

    public void PlayClickHandler()
    {
        authController.PlayGuest();
    }
}
