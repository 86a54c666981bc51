/*
 * Runs the player's health, score, damage flash, room teleports, resurrection and pause menu.
 * Public methods such as TakeDamage set flags and values that Update consumes each frame. Update
 * starts the screen fade on request, shows and fades the damage image, and calls DeathPlayer once
 * when health reaches zero. Resurrection spends score to bring the player back at the last
 * teleport point, and TeleportNextRoom swaps rooms behind a fade. CallPause and CallContinue stop
 * and restore time, audio, rooms and enemy renderers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
    public AudioSource audidemag;
    public AudioSource takeup;
    public InteractManager m_InteractManager;

    //Player Health Logic
    public int MaxHealth;
    /// <summary>
    /// Kept between 0 and MaxHealth by TakeDamage and TakeHealth; Resurrection sets it directly.
    /// </summary>
    public int CurrentHealth;
    public int HealthPlayerAfterResurection = 1;
    public Text TextHealth;

    //Player Score/ Needed Currency
    public int CurrentScore;
    public Text TextScore;
    /// <summary>
    /// Score spent per resurrection; with 100 needed and 150 held, a resurrection leaves 50.
    /// </summary>
    public int CountNeedScoreToResurection;
    public Transform StartPoint;
    /// <summary>
    /// Starts at StartPoint and becomes each room's teleport point once the move there finishes.
    /// </summary>
    Transform CurrentPointResurection;

    //Player Damage Image Effect
    public Image DamageImage;
    public float MaxValueAlphaDamageImage = 1.0f;
    public float SpeedChangeDamageImage = 5.0f;
    /// <summary>
    /// One-frame request to show the full-strength flash; ReturnColorDamageImage then marks the
    /// fade back to clear.
    /// </summary>
    bool PlayDamageImage;
    bool ReturnColorDamageImage;
    Color ColorDamageImage;

    //Script For Fade Out Player (Unity Script Basic Asset From Oculus)
    public OVRScreenFade m_OVRScreenFade;
    public bool ManualActivateFade = false;
    /// <summary>
    /// Inspector toggles: Update runs the fade once and clears them.
    /// </summary>
    public bool ManualDisableFade = false;

    //Sound For Teleport To Next Room
    public AudioSource AudioTeleportNextRoom;

    /// <summary>
    /// Guards the death call so DeathPlayer runs once per death, until Resurrection clears it.
    /// </summary>
    bool PlayerDeath;

    //Pause Menu
    public GameObject PauseMenu;
    Transform ParentPauseMenu;
    Vector3 LocalPositionPauseMenu;

    //Rooms
    public GameObject Rooms;

    //Music
    public GameObject CurrentMusic;

    //Enemy
    List<GameObject> ActiveEnemy = new List<GameObject>();

    //Disable Animations At Pause
    public ControlDisableObjectsWhichAnimation m_ControlDisableObjectsWhichAnimation;




    void Start()
    {
        CurrentHealth = MaxHealth;
        TextHealth.text = CurrentHealth.ToString();
        ColorDamageImage = DamageImage.color;
        // Holds the image's color at full flash alpha; Update copies it in on each hit.
        ColorDamageImage.a = MaxValueAlphaDamageImage;

        if (TextScore)
        {
            TextScore.text = "NRG: " + CurrentScore.ToString();
        }

        CurrentPointResurection = StartPoint;

        ParentPauseMenu = PauseMenu.transform.parent;
        LocalPositionPauseMenu = PauseMenu.transform.localPosition;
    }

    void Update()
    {
        if (ManualActivateFade == true)
        {
            ManualActivateFade = false;
            m_OVRScreenFade.FadeOut();
        }
        if (ManualDisableFade == true)
        {
            ManualDisableFade = false;
            m_OVRScreenFade.FadeIn();
        }

        if(PlayDamageImage == true)
        {
            DamageImage.color = ColorDamageImage;
            PlayDamageImage = false;
            ReturnColorDamageImage = true;
        }

        else if(ReturnColorDamageImage == true)
        {
            // With speed 5 and 0.02 s frames, each step covers 10 percent of the way to clear, so
            // alpha 1 falls under 0.01 after about 44 frames. The color channels fade too, and a
            // zero timeScale freezes the fade.
            DamageImage.color = Color.Lerp(DamageImage.color, Color.clear, SpeedChangeDamageImage * Time.deltaTime);
            if (DamageImage.color.a < 0.01f)
            {
                ReturnColorDamageImage = false;
            }
        }

        if(CurrentHealth <= 0 && PlayerDeath == false)
        {
            PlayerDeath = true;
            GetComponent<DeathPlayer>().PlayerDeath();
        }
    }

    public void TakeDamage(int ValueDamage)
    {
        CurrentHealth -= ValueDamage;

        // Health 10 taking 25 clamps to 0, and a negative value heals no higher than MaxHealth.
        CurrentHealth = Mathf.Clamp(CurrentHealth, 0, MaxHealth);

        TextHealth.text = CurrentHealth.ToString();

        // Several hits in one frame still give a single flash.
        PlayDamageImage = true;

        if (audidemag)
        {
            audidemag.Play();
        }
    }

    public void Teleport(Vector3 TeleportPosition)
    {
        transform.position = TeleportPosition;
    }

    public void Teleport(Vector3 TeleportPosition, Quaternion TeleportRotatation)
    {
        transform.position = TeleportPosition;
        transform.rotation = TeleportRotatation;
    }

    public void Rotate(Vector3 VectorRotate)
    {
        transform.Rotate(VectorRotate);
    }

    public void TakeAmmo(int CountAmmo, int NumberWeapon)
    {
        // NumberWeapon indexes InteractManager.Weapons, and that weapon needs a RocketLounch; the
        // pickup sound plays only for a positive count.
        m_InteractManager.Weapons[NumberWeapon].GetComponent<RocketLounch>().TakeAmmo(CountAmmo);

        if (CountAmmo > 0)
        {
            takeup.Play();
        }
    }

    public void TakeHealth(int CountHealth)
    {
        CurrentHealth = Mathf.Clamp(CurrentHealth + CountHealth, 0, MaxHealth);

        TextHealth.text = CurrentHealth.ToString();

        if (CountHealth > 0)
        {
            takeup.Play();
        }
    }

    public void TakeScore(int CountScore)
    {
        CurrentScore += CountScore;

        if (TextScore)
        {
            TextScore.text = "NRG: " + CurrentScore.ToString();
        }
    }

    public void Resurrection()
    {
        // Without enough score nothing happens and the player stays dead.
        if (CurrentScore >= CountNeedScoreToResurection)
        {
            CurrentScore -= CountNeedScoreToResurection;

            if (TextScore)
            {
                TextScore.text = "NRG: " + CurrentScore.ToString();
            }

            Teleport(CurrentPointResurection.position, CurrentPointResurection.rotation);

            CurrentHealth = HealthPlayerAfterResurection;
            TextHealth.text = CurrentHealth.ToString();

            // Only the weapon held at this moment has its ammo restored.
            m_InteractManager.CurrentWeapon.GetComponent<RocketLounch>().RecoveryAmmo();

            GetComponent<DeathPlayer>().PlayerResurection();

            PlayerDeath = false;
        }
    }

    public void RestartScene()
    {
        // Time scale and audio pause are global, so a restart from the pause menu would otherwise
        // load the scene frozen and silent.
        Time.timeScale = 1.0f;
        AudioListener.pause = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void TeleportNextRoom(Transform PointTeleport, GameObject NextRoom, GameObject ThisRoom, GameObject EffectNextTeleport)
    {
        if (AudioTeleportNextRoom)
        {
            AudioTeleportNextRoom.Play();
        }

        // Interaction stays off through the fade and for one second after arrival; both waits use
        // scaled time.
        m_InteractManager.enabled = false;
        m_OVRScreenFade.FadeOut();

        StartCoroutine(WaitToTeleport(PointTeleport, NextRoom, ThisRoom, EffectNextTeleport));
    }

    IEnumerator WaitToTeleport(Transform PointTeleport, GameObject NextRoom, GameObject ThisRoom, GameObject EffectNextTeleport)
    {
        // Waiting fadeTime makes the room switch happen under a black screen. The next room is
        // activated before the move, so the destination exists on arrival, and the room left
        // behind is switched off after it.
        yield return new WaitForSeconds(m_OVRScreenFade.fadeTime);

        NextRoom.SetActive(true);
        Teleport(PointTeleport.position, PointTeleport.rotation);

        if (ThisRoom)
        {
            ThisRoom.SetActive(false);
        }

        m_OVRScreenFade.FadeIn();

        if (EffectNextTeleport)
        {
            EffectNextTeleport.SetActive(true);
        }

        yield return new WaitForSeconds(1f);
        m_InteractManager.enabled = true;

        // Set last, so a death during the transfer still returns the player to the previous room's
        // point.
        CurrentPointResurection = PointTeleport;
    }

    public void CallPause()
    {
        // Turns the menu to the viewer's current yaw, keeping its own pitch and roll.
        PauseMenu.transform.localRotation = Quaternion.Euler(PauseMenu.transform.localEulerAngles.x, m_OVRScreenFade.transform.localEulerAngles.y, PauseMenu.transform.localEulerAngles.z);

        PauseMenu.SetActive(true);

        Time.timeScale = 0.0f;
        AudioListener.pause = true;

        // The coroutine's body runs at once, up to its single yield, so rooms and enemies are
        // hidden in this call despite the zero time scale.
        StartCoroutine(StateObjects(false));
    }

    /// <summary>
    /// Pausing records every active Enemy-tagged object in ActiveEnemy and hides its
    /// ObjectRenderer. Continuing shows the renderers of that same list, so it relies on the list
    /// from the last pause.
    /// </summary>
    IEnumerator StateObjects(bool State)
    {
        Rooms.SetActive(State);

        if (State == false)
        {
            m_ControlDisableObjectsWhichAnimation.DisableObjects();

            if (ActiveEnemy != null && ActiveEnemy.Count > 0)
                ActiveEnemy.Clear();

            GameObject[] ActiveEnemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in ActiveEnemies)
            {
                if (enemy.activeInHierarchy)
                    ActiveEnemy.Add(enemy);
            }



            if (ActiveEnemy != null && ActiveEnemy.Count > 0)
            {
                foreach (GameObject enemy in ActiveEnemy)
                {
                    // An enemy with neither EnemyAI nor KamikadzeAI is recorded but left
                    // untouched.
                    if (enemy.GetComponent<EnemyAI>())
                    {
                        enemy.GetComponent<EnemyAI>().ObjectRenderer.SetActive(State);
                    }
                    else if (enemy.GetComponent<KamikadzeAI>())
                    {
                        enemy.GetComponent<KamikadzeAI>().ObjectRenderer.SetActive(State);
                    }

                }
            }
        }
        else
        {
            m_ControlDisableObjectsWhichAnimation.EnableObjects();

            if (ActiveEnemy != null && ActiveEnemy.Count > 0)
            {
                foreach (GameObject enemy in ActiveEnemy)
                {
                    if (enemy.GetComponent<EnemyAI>())
                    {
                        enemy.GetComponent<EnemyAI>().ObjectRenderer.SetActive(State);
                    }
                    else if (enemy.GetComponent<KamikadzeAI>())
                    {
                        enemy.GetComponent<KamikadzeAI>().ObjectRenderer.SetActive(State);
                    }

                }
            }


        }

        yield return null;
    }

    public void CallContinue()
    {
        m_InteractManager.FirstPreesBack = false;

        PauseMenu.SetActive(false);

        StartCoroutine(StateObjects(true));

        AudioListener.pause = false;
        Time.timeScale = 1.0f;

       
        
    }

    public void CallQuit()
    {
        PauseMenu.SetActive(false);

        AudioListener.pause = false;
        // Time and audio are restored before quitting, which matters where Application.Quit does
        // nothing, such as in the editor.
        Time.timeScale = 1.0f;

        Application.Quit();
    }
}
