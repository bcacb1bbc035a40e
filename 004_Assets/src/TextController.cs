/*
 * Writes values to a TextMeshPro field wrapped in prefix and postfix. The int and float overloads
 * both route through the string overload.
 */
using TMPro;
using UnityEngine;

public class TextController : MonoBehaviour
{
    public TextMeshProUGUI _textField;
    public string prefix = "";
    public string postfix = "";

    public virtual void setText(string value)
    {
        _textField.text = prefix + value + postfix;
    }

    public virtual void setText(int value)
    {
        setText(value.ToString());
    }

    public virtual void setText(float value)
    {
        // "F" uses the current culture's default digit count, so 3.5 shows as 3.50 where that
        // count is two.
        setText(value.ToString("F"));
    }
}
