using ni.game.based.text;
using UnityEngine;

namespace ni.ui.alignment
{
    // a layout rule: the target stands with its anchor against the text it is relative to; TOP puts its top under that text
    public class CB
    {
        private readonly NITextContainer myTarget;
        private readonly NITextContainer myRelativeTo;
        private readonly Anchor myAnchor;

        public CB(NITextContainer target, NITextContainer relativeTo, Anchor anchor)
        {
            myTarget = target;
            myRelativeTo = relativeTo;
            myAnchor = anchor;
        }

        public void apply()
        {
            var position = myRelativeTo.transform.position;
            if (myAnchor == Anchor.TOP)
            {
                myTarget.transform.position = new Vector3(position.x, position.y - myRelativeTo.Height, myTarget.transform.position.z);
            }
        }
    }
}
