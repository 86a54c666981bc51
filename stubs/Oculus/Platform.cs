// Stand-in for the Oculus store (Oculus.Platform).
// It answers NOT entitled; only a test's own call may set the user entitled.
namespace Oculus.Platform
{
    public static class Core
    {
        internal static bool Initialized;

        // Only marks the platform initialized; the app id is ignored.
        public static void AsyncInitialize(string appId = null)
        {
            Initialized = true;
        }
    }

    public static class Entitlements
    {
        // Set only by a test's own call; nothing else passes it.
        internal static bool UserEntitled;

        // Not initialized counts as not entitled.
        public static Request IsUserEntitledToApplication()
        {
            return new Request(!(Core.Initialized && UserEntitled));
        }

        // Host's side: back to not entitled and not initialized.
        internal static void Reset()
        {
            UserEntitled = false;
            Core.Initialized = false;
        }
    }

    public class Request
    {
        readonly bool isError;

        internal Request(bool isError)
        {
            this.isError = isError;
        }

        // Calls back at once with the answer.
        public void OnComplete(Message.Callback callback)
        {
            if (callback != null)
            {
                callback(new Message(isError));
            }
        }
    }

    public class Message
    {
        public delegate void Callback(Message msg);

        // True when the user is not entitled.
        public bool IsError { get; private set; }

        internal Message(bool isError)
        {
            IsError = isError;
        }
    }
}
