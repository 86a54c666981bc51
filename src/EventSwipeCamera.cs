using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raised by InteractManager after each turn of the player.
/// </summary>
public class EventSwipeCamera : MonoBehaviour
{
    public UnityEvent eventSwipe;

    public void PlayerSwipeCamera()
    {
        eventSwipe.Invoke();
    }
}
