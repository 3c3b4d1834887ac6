using System.Collections.Generic;

namespace ni.ui.alignment
{
    // children placed by layout rules, applied in the order added
    public class AlignmentContainer : UIWindowBaseObject
    {
        private readonly List<CB> myLayouts = new List<CB>();

        public void addLayout(CB layout)
        {
            myLayouts.Add(layout);
            layout.apply();
        }

        public void applyLayouts()
        {
            foreach (var layout in myLayouts)
            {
                layout.apply();
            }
        }
    }
}
