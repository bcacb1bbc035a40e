/*
 * On Init, writes a point amount into its text field, framed by the prefix and postfix set in the
 * inspector.
 */
using TMPro;
using UnityEngine;

public class WorkerPointController : MonoBehaviour
{
    public TextMeshProUGUI pointsAmountText;
    public string prefix = string.Empty;
    public string postfix = string.Empty;

    void Start()
    {
        
    }

    public void Init(float pointsAmount)
    {
        pointsAmountText.text = prefix + pointsAmount + postfix;
    }
}
