/*
 * When any collider enters this trigger, activates start at once; three seconds later it activates
 * effect and bot and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroBoss : MonoBehaviour
{
    public GameObject effect;
    public GameObject start;
    public GameObject bot;
    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        StartCoroutine(eff());
        start.SetActive(true);
    }
    private IEnumerator eff()
    {
        yield return new WaitForSeconds(3f);
        effect.SetActive(true);
        bot.SetActive(true);
        Destroy(this.gameObject);

    }
}
