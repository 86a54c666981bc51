/*
 * Checks on Awake, through the Oculus Platform SDK, that the user is entitled to the application,
 * and quits when the check fails.
 */
using UnityEngine;
using Oculus.Platform;

public class AppEntitlementCheck : MonoBehaviour
{
    public bool StandaloneMode = false;

    void Awake()
    {
        try
        {

            Core.AsyncInitialize(null);
            Entitlements.IsUserEntitledToApplication().OnComplete(GetEntitlementCallback);

        }
        catch (UnityEngine.UnityException e)
        {
            // In StandaloneMode the initialization exception is swallowed with no log, and the app
            // keeps running.
            if (StandaloneMode == false)
            {

                Debug.LogError("Platform failed to initialize due to exception.");
                Debug.LogException(e);
                UnityEngine.Application.Quit();

            }
        }

    }

    /// <summary>
    /// Runs when the entitlement request completes; an error message means no entitlement.
    /// </summary>
    private void GetEntitlementCallback(Message msg)
    {
        if (msg.IsError)
        {
            UnityEngine.Debug.LogError("You are NOT entitled to use this app.");
            UnityEngine.Application.Quit();
        }
        else
        {
            UnityEngine.Debug.Log("You are entitled to use this app.");
        }
    }
}
