using ni.serialization;

namespace ni.game.briefings
{
    // what a character says in a level's briefing
    public class Dialog
    {
        private string myText;

        public void unSerialize(JsonSerializer serializer)
        {
            myText = serializer.getString("text", string.Empty);
        }

        public string getText() => myText;
    }
}
