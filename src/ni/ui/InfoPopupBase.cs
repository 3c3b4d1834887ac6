using ni.game.based.text;
using ni.ui.alignment;
using ni.utils.str;
using TweenEditor;
using UnityEngine;

namespace ni.ui
{
    // a tooltip: a title over its content, shown after a delay with a tween, hidden by itself after its show timeout or
    // after its hide timeout when asked; it does not show while showing is not enabled
    public class InfoPopupBase : UIWindowBaseObject
    {
        protected NITextContainer myTitleHolder;
        protected AlignmentContainer myContent;
        protected bool myIsShowEnabled = true;

        private int myShowTimeout;
        private int myHideTimeout;
        private float myShowTweenDuration;
        private ITween myShowTween;
        // a delayed show or hide runs only if nothing was asked after it
        private int myRequest;

        public virtual void initialize(int showTimeout, int hideTimeout, float showTweenDuration)
        {
            myShowTimeout = showTimeout;
            myHideTimeout = hideTimeout;
            myShowTweenDuration = showTweenDuration;
            createControls();
            setActive(false);
        }

        protected virtual void createControls()
        {
            myTitleHolder = createObject<NITextContainer>(this, true);
            myTitleHolder.name = "myTitleHolder";
            myTitleHolder.HeightStep = 0.4f;
            myTitleHolder.initSize();
            myContent = createObject<AlignmentContainer>(this, true);
            myContent.name = "myContent";
        }

        // the back's art is not in the project: a blank part named by its texture stands for it
        protected void initBackInfo(Str texturePath)
        {
            createObject<UIWindowBaseObject>(this, true).name = texturePath.String;
        }

        public void showPopup(Vector3 position, int delay)
        {
            if (!myIsShowEnabled)
            {
                return;
            }
            var request = ++myRequest;
            ErrorLog.myCoreDirector.addAction(delay, () =>
            {
                if (request != myRequest || this == null)
                {
                    return;
                }
                transform.position = position;
                myContent.applyLayouts();
                setActive(true);
                cleanUp();
                myShowTween = TweenFactory.getScaleTweenUICamera(transform, 0f, 1f, false, myShowTweenDuration);
                TweenUtils.Play(myShowTween);
                hideAfter(myShowTimeout, request);
            }, "show popup");
        }

        public void hidePopup(bool immediately = false)
        {
            var request = ++myRequest;
            if (immediately)
            {
                setActive(false);
                return;
            }
            hideAfter(myHideTimeout, request);
        }

        private void hideAfter(int delay, int request)
        {
            ErrorLog.myCoreDirector.addAction(delay, () =>
            {
                if (request == myRequest && this != null)
                {
                    setActive(false);
                }
            }, "hide popup");
        }

        protected void cleanUp()
        {
            if (myShowTween != null)
            {
                TweenUtils.removeTween(myShowTween);
                myShowTween = null;
            }
        }
    }
}
