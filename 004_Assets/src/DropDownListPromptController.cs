/*
 * Replaces the prompt with the value label once the dropdown changes: each change shows Label and
 * hides PromptLabel, and no code here brings the prompt back.
 */
using TMPro;
using UnityEngine;

public class DropDownListPromptController : MonoBehaviour
{
    public TextMeshProUGUI Label;
    public TextMeshProUGUI PromptLabel;
    public TMP_Dropdown DropList;

    // Start is called before the first frame update
    void Start()
    {
        DropList.onValueChanged.AddListener(delegate { myDropdownValueChangedHandler(DropList); });
    }

    void myDropdownValueChangedHandler(TMP_Dropdown target)
    {
        Label.gameObject.SetActive(true);
        PromptLabel.gameObject.SetActive(false);
    }
}
