/*
 * Adds window managers, localization, the command stack and the gameplay-mode selection to the
 * shared static state. The current mode is kept only as an index into the gameplayModes array of
 * GameModeRules, and each name or flag lookup reads that array again. eventBus and currentActions
 * both return Events, and vars returns logicManager.
 */
using System.Collections.Generic;
using ni.core;
using ni.events;
using ni.game.based;
using ni.game.logic;
using ni.ui;
using ni.utils.str;
using UnityEngine;

namespace TweenEditor
{
    public partial class ErrorLog
    {
        public static readonly WindowsManager windowMgr = new WindowsManager(-3f);

        // behind the windows of windowMgr
        public static readonly WindowsManager backgroundWindowsManager = new WindowsManager(-2f);

        public static readonly Localization localization = new Localization();

        public static readonly CommandStack commandStack = new CommandStack();

        /// <summary>
        /// Keeps a reference to every object passed to holdBaseObject.
        /// </summary>
        private static readonly List<BaseObject> myHeldObjects = new List<BaseObject>();

        /// <summary>
        /// Starts at 0, so until setGameplayMode finds a match the first listed mode is current.
        /// </summary>
        private static int myGameplayModeIndex;

        public static LogicManager vars => logicManager;

        // each gameplay mode is a world of its own, kept in the player's profile
        public static PlayerProfile persistentWorld => player;

        public static EventDispatcher eventBus => Events;

        public static EventDispatcher currentActions => Events;

        public static Str getWorldId() => getGameplayMode();

        // the modes of GameModeRules, in their order
        public static Str getGameplayMode() => getGameplayModeByIndex(myGameplayModeIndex);

        public static int getGameplayModeIndex() => myGameplayModeIndex;

        public static Str getGameplayModeByIndex(int index) => GameModeRules.getGameplayModes().getItem(index).getStr("name");

        public static int getGameplayModeAmount() => GameModeRules.getGameplayModes().size();

        public static bool isGameplayModeStorySupported() => GameModeRules.getGameplayModes().getItem(myGameplayModeIndex).getBool("story");

        public static void setGameplayMode(Str mode, bool notify)
        {
            // Scans every mode and keeps the last index whose name equals mode; if none matches,
            // the index stays unchanged, but the event still fires when notify is true.
            for (var i = 0; i < getGameplayModeAmount(); i++)
            {
                if (getGameplayModeByIndex(i) == mode)
                {
                    myGameplayModeIndex = i;
                }
            }
            if (notify)
            {
                Events.fireEvent(new GameplayModeChangedEvent());
            }
        }

        // kept alive outside any window
        public static void holdBaseObject(BaseObject obj)
        {
            // DontDestroyOnLoad keeps the object alive across scene loads.
            Object.DontDestroyOnLoad(obj);
            myHeldObjects.Add(obj);
        }
    }
}
