/*
 * Shows its GameObject at Start only when the project debug flag is set.
 */
using UnityEngine;

public class DebugObject : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(JaltaBexProjectSettings.IsDebug);
    }
}
