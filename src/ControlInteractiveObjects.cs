/*
 * Runs a lock that opens when its Keys are hit in order. CallInput checks whether the currently
 * shown key is InZone. A hit marks it in StateKey, moves its KeysTrue marker onto it, swaps the
 * two and reveals the next key. A miss after the first key calls Restart, which hides everything
 * and shows only Keys[0] again. A hit on the last key calls Activate, which opens the door,
 * triggers a teleport and stops the key animation. Unblock reveals the first key, whether called
 * directly or once through ManualUnblock in Update; Start must run before any input because it
 * sizes StateKey.
 */
using UnityEngine;

public class ControlInteractiveObjects : MonoBehaviour
{
    public bool ManualUnblock;
    public GameObject BlockIcon;

    public Key[] Keys;
    public bool[] StateKey;
    /// <summary>
    /// Indexed with the same numbers as Keys, so it needs at least as many entries.
    /// </summary>
    public Transform[] KeysTrue;

    public int NumberCurrentActiveKey;

    private Animator AnimatorKeys;

    public GameObject TeleportNextRoom;
    public GameObject Dor;
    public GameObject Holo;
    public AudioSource act;

    // Use this for initialization
    void Start()
    {
        AnimatorKeys = GetComponent<Animator>();
        // Replaces any Inspector value with one false flag per key.
        StateKey = new bool[Keys.Length];
    }

    // Update is called once per frame
    void Update()
    {
        //при маншуал анблоке вызывать определенные дейтсвия
        if (ManualUnblock)
        {
            // Cleared before the call so Unblock runs once each time the flag is set.
            ManualUnblock = false;
            Unblock();
        }
    }

    public void ChangeStateKey(int NumberKey, bool State)
    {
        StateKey[NumberKey] = State;
    }

    /// <summary>
    /// Keys needs at least two entries, because the first branch always advances and shows Keys[1].
    /// A miss on the first key does nothing, and so does any input once the lock is open.
    /// </summary>
    public void CallInput()
    {
        if (StateKey[Keys.Length - 1])
        {
            return;
        }

        //если 1 кнопка нажата
        if (NumberCurrentActiveKey == 0)
        {
            //если триггерная зона сработала
            if (Keys[NumberCurrentActiveKey].InZone)
            {
                ChangeStateKey(NumberCurrentActiveKey, true);

                // With three keys, a hit on Keys[0] puts KeysTrue[0] at its spot and reveals
                // Keys[1], and a hit on Keys[1] reveals Keys[2]. A hit on Keys[2] goes to
                // Activate, while a miss on Keys[1] or Keys[2] goes to Restart.
                KeysTrue[NumberCurrentActiveKey].position = Keys[NumberCurrentActiveKey].transform.position;

                KeysTrue[NumberCurrentActiveKey].gameObject.SetActive(true);
                Keys[NumberCurrentActiveKey].gameObject.SetActive(false);

                NumberCurrentActiveKey++;

                Keys[NumberCurrentActiveKey].gameObject.SetActive(true);
            }
        }
        else if (NumberCurrentActiveKey == Keys.Length - 1)
        {
            if (Keys[NumberCurrentActiveKey].InZone)
            {
                ChangeStateKey(NumberCurrentActiveKey, true);

                KeysTrue[NumberCurrentActiveKey].position = Keys[NumberCurrentActiveKey].transform.position;

                KeysTrue[NumberCurrentActiveKey].gameObject.SetActive(true);
                Keys[NumberCurrentActiveKey].gameObject.SetActive(false);

                // The index is not advanced here, so it stays at Keys.Length - 1 after the lock
                // opens.
                Activate();
            }
            else
            {
                Restart();
            }
        }
        else
        {
            if (Keys[NumberCurrentActiveKey].InZone)
            {
                ChangeStateKey(NumberCurrentActiveKey, true);

                KeysTrue[NumberCurrentActiveKey].position = Keys[NumberCurrentActiveKey].transform.position;

                KeysTrue[NumberCurrentActiveKey].gameObject.SetActive(true);
                Keys[NumberCurrentActiveKey].gameObject.SetActive(false);

                NumberCurrentActiveKey++;
                Keys[NumberCurrentActiveKey].gameObject.SetActive(true);
            }
            else
            {
                Restart();
            }
        }
    }

    private void Restart()
    {
        for(int i = 0; i < Keys.Length; i++)
        {
            Keys[i].Rend.material.color = Color.red;
        }

        for(int i = 0; i < Keys.Length; i++)
        {
            KeysTrue[i].gameObject.SetActive(false);
            Keys[i].gameObject.SetActive(false);
            // A hidden key gets no trigger exit, so its zone flag is cleared here.
            Keys[i].InZone = false;
            StateKey[i] = false;
        }

        NumberCurrentActiveKey = 0;

        Keys[0].gameObject.SetActive(true);
    }

    private void Activate()
    {
        AnimatorKeys.SetBool("Play", false);
        if (TeleportNextRoom)
        {
            // A TeleportNextRoom component is tried first, so an object carrying both only gets
            // that one activated.
            if (TeleportNextRoom.GetComponent<TeleportNextRoom>())
            {
                TeleportNextRoom.GetComponent<TeleportNextRoom>().ActivateTeleport();
            }
            else if (TeleportNextRoom.GetComponent<TeleportNextScene>())
            {
                TeleportNextRoom.GetComponent<TeleportNextScene>().ActivateTeleport();
            }
        }
        Dor.GetComponent<DoorVert>().OpenDoor();
        Holo.GetComponent<Animation>().Play("HoloScreenoff");
        if (act)
        {
            act.Play();
        }
    }

    public void Unblock()
    {
        BlockIcon.SetActive(false);
        Keys[0].gameObject.SetActive(true);
        AnimatorKeys.SetBool("Play", true);
    }
}
