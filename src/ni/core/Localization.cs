using ni.serialization;
using ni.utils.str;

namespace ni.core
{
    // the texts of the player's language, by key, from Resources/Common/Config/Localization; a key without a text is shown as it is
    public class Localization
    {
        private JsonSerializer myTexts;

        public string str(Str key) => (myTexts ??= JsonSerializer.createFromTextFile(Str.create("Config/Localization"), false)).getString(key.String, key.String);
    }
}
