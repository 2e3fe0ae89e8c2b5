// Stand-in for KeyAuthApp, the program's client of the KeyAuth licence and sign-in server,
// which can't be had here. The server always refuses, so nobody is signed in and user_data
// stays null.
namespace ESC_BRUTAL_V1.LOGIN
{
    public static class KeyAuthApp
    {
        public static UserData user_data;
    }

    public class UserData
    {
        public string username;
        public Subscription[] subscriptions;
    }

    public class Subscription
    {
        public string expiry; // Unix seconds
    }
}
