/*
 * Shows the shared static score in this object's Text each frame; Awake resets it to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{

    public static int score;

    Text text;


    void Awake ()
    {
        text = GetComponent <Text> ();
        score = 0;
    }


    // Update is called once per frame
    void Update ()
    {
        text.text = "Score: " + score;
    }
}
