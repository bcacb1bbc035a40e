/*
 * Relays open and close completion calls to the assigned WindowGateController, which then updates
 * its state and runs its handlers.
 */
using UnityEngine;

public class WGateAnimatorController : MonoBehaviour
{
    public WindowGateController WindowGateController;

    public void CloseComplete()
    {
        WindowGateController.CloseComplete();
    }

    public void OpenComplete()
    {
        WindowGateController.OpenComplete();
    }
}
