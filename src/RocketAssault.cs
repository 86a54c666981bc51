using UnityEngine;

/// <summary>
/// One boss rocket. It flies from its launcher to the finish point and explodes there, hurting the
/// player only if the player stands on that point. A bullet hitting it in flight blows it up
/// harmlessly. Either way it is then back on its launcher for the next attack.
/// </summary>
public class RocketAssault : MonoBehaviour
{
    public PlayerController m_PlayerController;
    public int Damage = 10;
    public float Speed = 10;

    private Transform FinishPoint;
    private bool Fly;

    private Transform StartParent;
    private Vector3 StartLocalPosition;
    private Quaternion StartLocalRotation;

    void Update()
    {
        if (Fly)
        {
            Vector3 way = FinishPoint.position - transform.position;
            float step = Speed * Time.deltaTime;

            if (way.magnitude <= step)
            {
                transform.position = FinishPoint.position;
                Explode(true);
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(way);
                transform.position = transform.position + way.normalized * step;
            }
        }
    }

    public void SetFinshPoint(Transform point)
    {
        FinishPoint = point;
    }

    /// <summary>
    /// Does nothing while the rocket is in flight or has no point to fly to.
    /// </summary>
    public void PlayRocket()
    {
        if (Fly || !FinishPoint)
        {
            return;
        }

        // Not flying means it sits on its launcher, so this is the pose to come back to.
        StartParent = transform.parent;
        StartLocalPosition = transform.localPosition;
        StartLocalRotation = transform.localRotation;

        transform.parent = null;
        Fly = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!Fly)
        {
            return;
        }

        if (other.GetComponent<Bullet>())
        {
            Destroy(other.gameObject);
            Explode(false);
        }
        // Touching the point's trigger is the hit.
        else if (other.transform == FinishPoint)
        {
            Explode(true);
        }
    }

    private void Explode(bool HitPoint)
    {
        Fly = false;

        if (HitPoint)
        {
            CheckPlayerStayTrigger m_CheckPlayerStayTrigger = FinishPoint.GetComponent<CheckPlayerStayTrigger>();
            if (m_CheckPlayerStayTrigger && m_CheckPlayerStayTrigger.isPlayerOnTrigger)
            {
                m_PlayerController.TakeDamage(Damage);
            }
        }

        // back on the launcher
        transform.parent = StartParent;
        transform.localPosition = StartLocalPosition;
        transform.localRotation = StartLocalRotation;
    }
}
