using System.Collections;
using UnityEngine;

/// <summary>
/// On an enemy's death effect: the effect plays detached, then goes back under the enemy, hidden,
/// ready for the next death.
/// </summary>
public class ReturnFxToParent : MonoBehaviour
{
    // the enemy's transform
    public Transform Parent;

    public void ReturnToParent(float TimeWait, Vector3 LocalPosition)
    {
        StartCoroutine(WaitReturn(TimeWait, LocalPosition));
    }

    IEnumerator WaitReturn(float TimeWait, Vector3 LocalPosition)
    {
        yield return new WaitForSeconds(TimeWait);

        transform.parent = Parent;
        transform.localPosition = LocalPosition;
        gameObject.SetActive(false);
    }
}
