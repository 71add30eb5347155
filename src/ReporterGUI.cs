/*
 * Passes Unity's OnGUI calls to the Reporter on the same GameObject, which Awake looks up once and
 * which must exist.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    /////////////////////////////////////
    /// monobehaviour
    ///
    private void Awake()
    {
        reporter = gameObject.GetComponent<Reporter>();
    }

    private void OnGUI()
    {
        reporter.OnGUIDraw();
    }

    /////////////////////////////////////
    /// private
    ///
    private Reporter reporter;
}
