using UnityEngine;
using UnityEngine.SceneManagement;

public class Loadlevel : MonoBehaviour
{

    // Use this for initialization
    void Start () {
        // Loads the named scene as soon as this object starts; Unity requires that scene to be
        // listed in the build settings.
        SceneManager.LoadScene("1.3_E");

    }
}
