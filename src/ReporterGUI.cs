/*
 * Passes each Unity OnGUI pass to the Reporter component's OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {

	Reporter reporter;

	void Awake () {
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	void OnGUI () {
		reporter.OnGUIDraw();
	}
}
