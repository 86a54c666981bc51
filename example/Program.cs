// The start: does the Unity player's part and no more. It lists the game's first scene, an object
// carrying AppEntitlementCheck so that the store check runs first, loads it and runs frames until
// the application quits, or a few seconds at most.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Engine.Scenes.Add(("Start", () => new GameObject("AppEntitlementCheck").AddComponent<AppEntitlementCheck>()));
        SceneManager.LoadScene(0);
        Engine.Run(5f);
    }
}
