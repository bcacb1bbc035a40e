/*
 * Holds the Text element showing the log and empties it on Clear.
 */
using UnityEngine.UI;
using UnityEngine;

public class MobileDebuggerUI : MonoBehaviour
{
	public Text Text;
	
	public void Clear()
	{
		Text.text = string.Empty;
	}
}
