// Stand-in for the game's web backend: the entry point that WWW and UnityWebRequest call.
namespace StubHost
{
    public static partial class Web
    {
        // Answers a request to the game's backend; null where the address is not the backend's (offline).
        public static WebResponse Send(WebRequest request)
        {
            return null;
        }
    }
}
