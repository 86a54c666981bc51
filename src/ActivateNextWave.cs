/*
 * Starts the next wave in every spawner of this room when the player enters this trigger, then
 * removes the trigger object so it can fire only once. Music and the "in" clip play only when the
 * sound Animation is assigned.
 */
using UnityEngine;

public class ActivateNextWave : MonoBehaviour
{

    public PoolSpawnSystem[] SpawnsThisRoom;

    public Animation sound;
    public AudioSource music;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            ActivateWave();
            if(sound)
            {
                music.Play();
                    sound.Play("in");
            }
        }


    }

    private void ActivateWave()
    {
        foreach(var spawn in SpawnsThisRoom)
        {
            spawn.ActivateNextWave();
        }
        // Unity defers destruction until the end of the frame, so the sound calls that follow in
        // OnTriggerEnter still run.
        Destroy(gameObject);
    }
}
