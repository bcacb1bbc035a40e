/*
 * Opens the rating window through WindowsStorage and calls its init right away.
 */
using UnityEngine;

public class RaitingController : MonoBehaviour
{
    public void OpenRaitingWindow()
    {
        WindowRatingController windowRatingController = WindowsStorage.ShowWindow<WindowRatingController>();
        windowRatingController.init();
    }
}
