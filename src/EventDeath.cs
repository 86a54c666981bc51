using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raised by EnemyAI when this enemy dies.
/// </summary>
public class EventDeath : MonoBehaviour
{
    public UnityEvent eventDeath = new UnityEvent();

    public void EnemeDeath()
    {
        eventDeath.Invoke();
    }
}
