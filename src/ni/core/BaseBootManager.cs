/*
 * Base class for boot managers, holding a shared Str for the options window data and a static quit
 * that exits the application.
 */
using ni.game.based;
using ni.utils.str;
using UnityEngine;

namespace ni.core
{
    public abstract class BaseBootManager : BaseObject
    {
        public static readonly Str str_DataWindows_options = Str.create("Data/Windows/Options");

        public static void quit()
        {
            Application.Quit();
        }
    }
}
