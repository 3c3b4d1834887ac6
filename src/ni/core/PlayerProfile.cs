using System.IO;
using ni.events;
using ni.serialization;
using TweenEditor;
using UnityEngine;

namespace ni.core
{
    // the player's profile; it stands in for the sign-in service, which is not rebuilt: the local player signs in by name.
    // It holds the player's values and the persistent world's state, saved in <persistent data path>/<name>.json
    public class PlayerProfile
    {
        private string myUserName;
        private JsonSerializer myValues = new JsonSerializer();

        public bool isLoggedIn() => myUserName != null;

        public string getUserData() => myUserName;

        public void login(string userName)
        {
            myUserName = userName;
            myValues = JsonSerializer.create(getPath(), false) ?? new JsonSerializer();
            ErrorLog.Events.fireEvent(new ProfileLoadedEvent());
        }

        public bool getBool(string key) => myValues.getBool(key);

        public void setBool(string key, bool value)
        {
            myValues.add(key, value);
        }

        public int getInt(string key) => myValues.getInt(key, 0);

        // saves the profile; the flag is the sign-in service's
        public void setBool(bool flag)
        {
            new FileWriter(getPath()).Write(myValues.serialize());
        }

        public void setState(string key, bool value) => setBool(key, value);

        public void setState(string key, int value)
        {
            myValues.add(key, value);
        }

        public int getStateInt(string key) => getInt(key);

        public void saveState(bool flag) => setBool(flag);

        private string getPath() => Path.Combine(Application.persistentDataPath, myUserName + ".json");
    }
}
