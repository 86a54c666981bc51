using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Teleport to the next scene. Closed until ActivateTeleport; then the player entering its trigger
/// loads NameNextScene once.
/// </summary>
public class TeleportNextScene : MonoBehaviour
{
    public string NameNextScene;

    // shown when the teleport opens
    public GameObject ObjectTeleport;

    public bool TeleportActive;
    private bool SceneLoading;

    public void ActivateTeleport()
    {
        TeleportActive = true;

        if (ObjectTeleport)
        {
            ObjectTeleport.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (TeleportActive && !SceneLoading && other.tag == "Player")
        {
            SceneLoading = true;
            SceneManager.LoadScene(NameNextScene);
        }
    }
}
