/*
 * Shared Str constants: three short names and the data paths of the game's windows. Because
 * Str.create interns, each field is the same object that any other create call with that text
 * returns, so comparing by reference works.
 */
using ni.utils.str;

namespace taltedex
{
    public static class TaltedexStrings
    {
        public static readonly Str str_newbie = Str.create("newbie");
        public static readonly Str str_expert = Str.create("expert");
        public static readonly Str str_relax = Str.create("relax");
        public static readonly Str str_MainMenuPath = Str.create("Data/Windows/MainMenu");
        public static readonly Str str_MapPath = Str.create("Data/Windows/Map");
        public static readonly Str str_OlympicVillageUIPath = Str.create("Data/Windows/OlympicVillageUI");
        public static readonly Str str_LevelFaithInGodsPanelPath = Str.create("Data/Windows/LevelFaithInGodsPanel");
    }
}
