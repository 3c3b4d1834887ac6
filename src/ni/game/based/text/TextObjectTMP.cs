using ni.serialization;
using ni.ui;
using ni.utils.str;
using TMPro;
using TweenEditor;
using UnityEngine;

namespace ni.game.based.text
{
    // a text of a window: a "%key%" is put in the player's language, and a value given with it goes in its {0}
    public class TextObjectTMP : UIWindowBaseObject
    {
        public TextMeshPro getTextMesh() => GetComponent<TextMeshPro>() ?? gameObject.AddComponent<TextMeshPro>();

        public void setText(string text, string value = null)
        {
            if (text.Length > 1 && text.StartsWith("%") && text.EndsWith("%"))
            {
                text = ErrorLog.localization.str(Str.create(text));
            }
            setTextAsIs(string.IsNullOrEmpty(value) ? text : string.Format(text, value));
        }

        public void setTextAsIs(string text)
        {
            getTextMesh().text = text;
        }

        // the font, the alignment and the editor's outline only change how the text is drawn, and nothing is drawn here
        public void setFontStyle(Str style)
        {
        }

        public void setAlignment(NITextAlignmentOptions alignment)
        {
        }

        public void drawGizmos(Color color)
        {
        }

        // "text": the text it starts with
        public override void unSerialize(JsonSerializer data)
        {
            base.unSerialize(data);
            setText(data.getString("text", string.Empty));
        }
    }
}
