/*
 * Keeps a health value that Hit lowers and FixedUpdate shows in the text. At zero or below, it
 * moves this object one unit above thisbody, spawns diefx 1.2 units under it and destroys parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayHeal : MonoBehaviour
{
    public Text _Text;

    public GameObject thisbody;

    public GameObject diefx;

    public GameObject parent;

    public float MaxHealth = 500;
    public float Health = 100;


    void Hit(float hit)
    {
        Health = Health - hit;

       

    }

    void FixedUpdate()
    {
        _Text.text = Health.ToString();



        if (Health <= 0)
        {
            transform.position = new Vector3(thisbody.transform.position.x, thisbody.transform.position.y + 1.0f, thisbody.transform.position.z);

            Instantiate(diefx, new Vector3(this.transform.position.x, this.transform.position.y - 1.2f, this.transform.position.z), Quaternion.identity);
            Destroy(parent);
        }
    }






}
