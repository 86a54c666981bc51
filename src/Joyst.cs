using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A lever: pulling it runs whatever the scene wired to its event.
/// </summary>
public class Joyst : MonoBehaviour
{
    public UnityEvent Activate;

    public void Do()
    {
        Activate.Invoke();
    }
}
