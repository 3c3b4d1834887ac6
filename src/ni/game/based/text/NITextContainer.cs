using ni.ui;

namespace ni.game.based.text
{
    // a text with the height of its lines, for layouts
    public class NITextContainer : UIWindowBaseObject
    {
        private TextObjectTMP myText;

        public TextObjectTMP Text => myText ??= createObject<TextObjectTMP>(this, true);

        public float HeightStep { private get; set; }

        public float Height { get; private set; }

        public void initSize()
        {
            Height = HeightStep * Text.getTextMesh().text.Split('\n').Length;
        }
    }
}
