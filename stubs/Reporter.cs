// Stand-in for Reporter, the in-game log viewer, which no registry serves: a small working
// replacement that keeps every message Debug.Log delivers and, where the viewer would draw its
// window, writes the messages received since its last draw to standard output.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	List<string> logs = new List<string>();
	int drawn;

	void OnEnable() { Application.logMessageReceived += CaptureLog; }
	void OnDisable() { Application.logMessageReceived -= CaptureLog; }
	void CaptureLog(string condition, string stackTrace, LogType type) { logs.Add(condition); }

	public void OnGUIDraw()
	{
		for (; drawn < logs.Count; drawn++) System.Console.WriteLine(logs[drawn]);
	}
}
