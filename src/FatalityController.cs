using UnityEngine;

/// <summary>
/// On the "Fatality" text shown while the boss is knocked down: enough trigger presses while it is
/// shown finish the boss.
/// </summary>
public class FatalityController : MonoBehaviour
{
    public BossAssault m_BossAssault;
    public int CountNeedPress = 5;
    public int CountPress;

    void Update()
    {
        if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger)
            || OVRInput.GetDown(OVRInput.Button.SecondaryIndexTrigger) || Input.GetMouseButtonDown(0))
        {
            CountPress++;

            // Equality, not >=, so further presses never kill the boss twice.
            if (CountPress == CountNeedPress)
            {
                m_BossAssault.DeathBoss();
            }
        }
    }

    public void ResetCountPess()
    {
        CountPress = 0;
    }
}
