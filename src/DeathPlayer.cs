/*
 * Plays the player's death and resurrection in VR. PlayerDeath starts a chain of coroutines: after
 * a delay Update eases Time.timeScale from 1 to ValueSlowTime, then the screen fades out and the
 * rooms and listed objects are switched off. Audio is then paused, the currently active enemies
 * are hidden and stored in ActiveEnemy, the death menu is shown and time is frozen at 0.
 * PlayerResurection undoes this in reverse, showing the same stored enemies again. Waits use
 * WaitForSeconds, which runs on scaled time, so delays stretch during slow motion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathPlayer : MonoBehaviour
{
    public ParticleSystem ParticleDeath;
    public GameObject UiDeath;
    public GameObject ButtonContinue;
    public GameObject Rooms;
    public OVRScreenFade m_OVRScreenFade;
    public List<GameObject> ActiveEnemy;
    public float SpeedSlowMoushenActivate;
    private bool SlowMoushenEnabled;
    private float offset = 0;

    public float TimeWaitToEnabledSlowMoushen = 0.5f;
    public float TimeWaitEnabledFadeAfterSlowMoushen = 0.5f;
    public float ValueSlowTime = 0.5f;

    private PlayerController m_PlayerController;
    private Transform ParentMenu;
    private Vector3 LocalPositionMenu;

    public ControlDisableObjectsWhichAnimation m_ControlDisableObjectsWhichAnimation;

    void Start()
    {
        ParentMenu = UiDeath.transform.parent;
        LocalPositionMenu = UiDeath.transform.localPosition;
        m_PlayerController = GetComponent<PlayerController>();
    }

    void Update()
    {
        if (SlowMoushenEnabled)
        {
            // Time.deltaTime is scaled too, so the ramp slows as it goes, and Mathf.Lerp clamps t
            // to 0..1. With ValueSlowTime 0.5, offset 0.5 gives timeScale 0.75, and offset 1 or
            // more gives exactly 0.5, after which the ramp stops.
            offset += Time.deltaTime * SpeedSlowMoushenActivate;
            Mathf.Clamp01(offset);
            Time.timeScale = Mathf.Lerp(1, ValueSlowTime, offset);
            if (offset >= 1)
            {
                SlowMoushenEnabled = false;
                offset = 0;
            }
        }
    }

    public void PlayerDeath()
    {
        if (ParticleDeath)
        {
            ParticleDeath.Play();
        }
        StartCoroutine(WaitEnabledSlowMoushen());
    }

    IEnumerator WaitEnabledSlowMoushen()
    {
        yield return new WaitForSeconds(TimeWaitToEnabledSlowMoushen);
        SlowMoushenEnabled = true;
        yield return new WaitForSeconds(TimeWaitEnabledFadeAfterSlowMoushen);
        m_OVRScreenFade.FadeOut();
        StartCoroutine(WaitFadeInDeath());
    }

    IEnumerator WaitFadeInDeath()
    {
        // At timeScale 0.5, a fadeTime of 2 takes about 4 real seconds; timeScale is put back to 1
        // right after so the later waits run at normal speed.
        yield return new WaitForSeconds(m_OVRScreenFade.fadeTime);
        Time.timeScale = 1;
        Rooms.SetActive(false);

        m_ControlDisableObjectsWhichAnimation.DisableObjects();

        AudioListener.pause = true;

        if(ActiveEnemy != null && ActiveEnemy.Count > 0)
        {
            // Emptied and refilled so the list holds only the enemies active at this death, which
            // PlayerResurection later shows again.
            ActiveEnemy.Clear();
        }

        GameObject[] EnemyInScene = GameObject.FindGameObjectsWithTag("Enemy");

        foreach(GameObject EnemyObject in EnemyInScene)
        {
            if (EnemyObject.activeInHierarchy)
            {
                ActiveEnemy.Add(EnemyObject);
            }
        }

        if(ActiveEnemy != null && ActiveEnemy.Count > 0)
        {
            foreach(GameObject Enemy in ActiveEnemy)
            {
                // EnemyAI is checked first, so an object with both scripts only has that
                // ObjectRenderer hidden; one with neither stays visible.
                if (Enemy.GetComponent<EnemyAI>())
                {
                    Enemy.GetComponent<EnemyAI>().ObjectRenderer.SetActive(false);
                    continue;
                }

                if (Enemy.GetComponent<KamikadzeAI>())
                {
                    Enemy.GetComponent<KamikadzeAI>().ObjectRenderer.SetActive(false);
                    continue;
                }
            }
        }

        yield return new WaitForSeconds(.1f);
        // The Continue button appears only when CurrentScore reaches CountNeedScoreToResurection;
        // with 100 needed, a score of 99 hides it.
        if (m_PlayerController.CurrentScore < m_PlayerController.CountNeedScoreToResurection)
        {
            ButtonContinue.SetActive(false);
        }
        else
        {
            ButtonContinue.SetActive(true);
        }
        // Turns the menu to the fade camera's local yaw, keeping its own X and Z angles.
        UiDeath.transform.localRotation = Quaternion.Euler(UiDeath.transform.localEulerAngles.x, m_OVRScreenFade.transform.localEulerAngles.y, UiDeath.transform.localEulerAngles.z);
        UiDeath.SetActive(true);
        m_OVRScreenFade.FadeIn();
        yield return new WaitForSeconds(m_OVRScreenFade.fadeTime);
        Time.timeScale = 0;
    }

    public void PlayerResurection()
    {
        // Time must run again first, because the WaitForSeconds calls below never finish while
        // timeScale is 0.
        Time.timeScale = 1;

        AudioListener.pause = false;

        m_OVRScreenFade.FadeOut();
        StartCoroutine(WaitFadeInResurection());
    }

    IEnumerator WaitFadeInResurection()
    {
        yield return new WaitForSeconds(m_OVRScreenFade.fadeTime);
        UiDeath.SetActive(false);
        Rooms.SetActive(true);

        m_ControlDisableObjectsWhichAnimation.EnableObjects();

        yield return new WaitForSeconds(0.1f);
        m_OVRScreenFade.FadeIn();

        yield return new WaitForSeconds(0.15f);
        if(ActiveEnemy != null && ActiveEnemy.Count > 0)
        {
            foreach (GameObject Enemy in ActiveEnemy)
            {
                if (Enemy.GetComponent<EnemyAI>())
                {
                    Enemy.GetComponent<EnemyAI>().ObjectRenderer.SetActive(true);
                    continue;
                }

                if (Enemy.GetComponent<KamikadzeAI>())
                {
                    Enemy.GetComponent<KamikadzeAI>().ObjectRenderer.SetActive(true);
                    continue;
                }
            }
        }
        m_PlayerController.CurrentMusic.GetComponent<AudioSource>().Play();
    }
}
