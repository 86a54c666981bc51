/*
 * Runs the tutorial steps as other objects report progress. Grabbing the weapon turns on the
 * enemy, its death swaps the fire hint for the teleport hint, and teleporting shows the swap hint.
 */
using UnityEngine;

public class TutorialM : MonoBehaviour
{
    public GameObject Enemy,Weapon, ImageFire, ImageTeleport, ImageSwap, HoloScreen;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void WeaponGrab()
    {
        Enemy.SetActive(true);
    }
    public void EnemyDead()
	{
        ImageFire.SetActive(false);
        ImageTeleport.SetActive(true);
    }
    public void PlayerIsTeleport()
    {
        ImageTeleport.SetActive(false);
        ImageSwap.SetActive(true);
    }
    public void PlayerIsSwipe()
	{
        // This check means only a swipe made while the swap hint is showing plays the animation on
        // the screen's parent and unblocks it. Any later swipe does nothing.
        if (ImageSwap.activeInHierarchy)
        {
            ImageSwap.SetActive(false);
            HoloScreen.transform.parent.GetComponent<Animation>().Play();
            HoloScreen.GetComponent<ControlInteractiveObjects>().Unblock();
        }
    }
}
