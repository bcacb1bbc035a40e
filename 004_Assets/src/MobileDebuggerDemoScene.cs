/*
 * Starts the debugger and writes a timestamped log every second to exercise it.
 */
using UnityEngine;

public class MobileDebuggerDemoScene : MonoBehaviour
{
	private void Start()
	{
		MobileDebugger.Initialize();
		
		InvokeRepeating("TestDebugLog", 0, 1);
	}

	void TestDebugLog()
	{
		Debug.Log("Test log, time: " + Time.time);
	}
}
