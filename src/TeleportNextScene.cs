using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Teleport to the next scene. Closed until ActivateTeleport; then the player entering its trigger
/// loads NameNextScene.
/// </summary>
public class TeleportNextScene : MonoBehaviour
{
    public string NameNextScene;

    public bool TeleportActive;

    public void ActivateTeleport()
    {
        TeleportActive = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (TeleportActive && other.tag == "Player")
        {
            SceneManager.LoadScene(NameNextScene);
        }
    }
}
