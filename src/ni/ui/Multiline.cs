using ni.serialization;

namespace ni.ui
{
    // a sprite of parts side by side, of the widths of its "parts"; new widths take effect when applied
    public class Multiline : UIWindowBaseObject
    {
        private float[] myWidths = new float[0];
        private float[] myNewWidths = new float[0];

        public float getPartWidth(int part) => myWidths[part];

        public void setPartWidth(int part, float width)
        {
            myNewWidths[part] = width;
        }

        public void applyModifications()
        {
            myWidths = (float[])myNewWidths.Clone();
        }

        public override void unSerialize(JsonSerializer data)
        {
            base.unSerialize(data);
            var parts = data.getArray("parts");
            myNewWidths = new float[parts.size()];
            for (var i = 0; i < myNewWidths.Length; i++)
            {
                myNewWidths[i] = parts.getItem(i).getFloat("width", 0f);
            }
            applyModifications();
        }
    }
}
