/*
 * A component whose one public method, OpenChatWindow, has an empty body.
 */
using UnityEngine;

public class ChatController : MonoBehaviour
{
    public void OpenChatWindow()
    {
    }
}
