using UnityEngine;

/// <summary>
/// This is a way to run a coroutine on a non-playing MonoBehaviour. Load this scene
/// additively with your non-playing scene (such as a main menu or scene transition 
/// scene) so that it may also run coroutines.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    //could be a IoCMonoBehaviour, but this keeps it easier to plugin with different framework
    public static CoroutineRunner Instance;
    /// <summary>
    /// The last instance to wake becomes the shared runner.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    private void Update() { }
    private void OnDestroy()
    {
        // Clears the static reference so callers see null rather than a destroyed object.
        Instance = null;
    }
}
