/*
 * Deactivates its own GameObject when Start first runs; it then stays hidden until other code
 * reactivates it.
 */
using UnityEngine;

public class HideOnStart : MonoBehaviour
{
    private static readonly bool SHOW_TRACES = false;

    // Hide the object when the scene starts
    private void Start()
    {
        gameObject.SetActive(false);
    }

    private static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES)
        {
            Debug.Log(_stringToTrace);
        }
    }
}
