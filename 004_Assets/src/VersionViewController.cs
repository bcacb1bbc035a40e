/*
 * Writes prefix, client version and postfix into the text field on Start and on every enable, and
 * in edit mode as well because of ExecuteInEditMode.
 */
using JaltaBex.Shared.Bl.Versions;
using TMPro;
using UnityEngine;

[ExecuteInEditMode]
public class VersionViewController : MonoBehaviour
{
    public string prefix;
    public string postfix;
    public TextMeshProUGUI versionTF;

    private void Start()
    {
        UpdateTF();
    }

    private void OnEnable()
    {
        UpdateTF();
    }

    private void UpdateTF()
    {
        versionTF.text = prefix + JaltaBex.Shared.Bl.Versions.VersionManager.ClientVersion + postfix;
    }
}
