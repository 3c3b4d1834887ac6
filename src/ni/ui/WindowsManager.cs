using System;
using System.Collections.Generic;
using ni.game.based;
using ni.utils.str;
using TweenEditor;
using UnityEngine;

namespace ni.ui
{
    // opens windows from their layouts, each new one in front of the open ones, whatever its type
    public class WindowsManager
    {
        private static readonly Str str_fogScreenPath = Str.create("Data/Windows/FogScreen");

        private readonly float myDepth;
        private readonly List<BaseObject> myWindows = new List<BaseObject>();

        public WindowsManager(float depth)
        {
            myDepth = depth;
        }

        // the window of the layout at path, shown with the tween the factory makes, over a fog that goes with it
        public T openWindow<T>(Str path, WindowType type, Func<BaseObject, ITween> tween, bool withFog) where T : UIWindowBaseObject, new()
        {
            // Entries that compare equal to null are dropped, so the depth below comes from a
            // window still in the list.
            myWindows.RemoveAll(window => window == null);
            // The fog is opened first and takes the depth, so the window lands one unit in front
            // of it.
            var fog = withFog ? openWindow<FogScreen>(str_fogScreenPath, type, null, false) : null;
            var opened = BaseObject.createObject<T>(path.String);
            // With depth 10, the first window is at z 10, the next at 9, then 8; lower z is nearer
            // the camera at z -10.
            opened.transform.position = new Vector3(0f, 0f, myWindows.Count == 0 ? myDepth : myWindows[myWindows.Count - 1].transform.position.z - 1f);
            myWindows.Add(opened);
            opened.loadFromFile(path);
            opened.create();
            if (fog != null)
            {
                // The fog is destroyed with its window.
                opened.addDestroyHandler(() => fog.destroy());
            }
            if (tween != null)
            {
                TweenUtils.Play(tween(opened));
            }
            return opened;
        }

        public T openWindowWithFog<T>(Str path, WindowType type, Func<BaseObject, ITween> tween) where T : UIWindowBaseObject, new() =>
            openWindow<T>(path, type, tween, true);

        // a part that its owner places and fills with loadFromFile
        public T createAsControl<T>(string name) where T : UIWindowBaseObject, new()
        {
            // Not added to myWindows, so it takes no depth and moves no later window.
            var control = BaseObject.createObject<T>(name);
            control.create();
            return control;
        }
    }
}
