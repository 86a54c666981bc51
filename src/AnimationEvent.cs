using UnityEngine;

public class AnimationEvent : MonoBehaviour
{
    public EnemyAI m_EnemyAI;

	public AudioSource attackaudio;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called from an animation event at the hit frame, so damage lines up with the attack
    /// animation.
    /// </summary>
    public void DealDamage()
    {
        m_EnemyAI.DealDamage();
		attackaudio.Play ();
    }
}
