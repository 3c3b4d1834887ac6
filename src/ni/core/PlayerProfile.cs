using ni.events;
using TweenEditor;

namespace ni.core
{
    // the player's profile; it stands in for the sign-in service, which is not rebuilt: the local player signs in by name
    public class PlayerProfile
    {
        private string myUserName;

        public bool isLoggedIn() => myUserName != null;

        public string getUserData() => myUserName;

        public void login(string userName)
        {
            myUserName = userName;
            ErrorLog.Events.fireEvent(new ProfileLoadedEvent());
        }
    }
}
