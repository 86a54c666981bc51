using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raised by EnemyAI when this enemy dies.
/// </summary>
public class EventDeath : MonoBehaviour
{
    public UnityEvent eventDeath;

    public void EnemeDeath()
    {
        eventDeath.Invoke();
    }
}
