using Game.Systems;
using ni.events;
using ni.game.based;
using ni.game.spots;
using ni.ui;

namespace TweenEditor
{
    public partial class ErrorLog
    {
        public static readonly EntityControl myEntityControl = new EntityControl();

        // the core director runs on real time, the logic director on game time, which stops while paused
        public static readonly ActionDirector myCoreDirector = new ActionDirector();

        public static readonly ActionDirector myLogicDirector = new ActionDirector();

        public static readonly UIDispatcher myUIDispatcher = new UIDispatcher();

        public static readonly BindEntityToSpotManager myBindEntityToSpotManager = new BindEntityToSpotManager();

        public static EventDispatcher myEventDispatcher => Events;

        // a standalone game decides for itself; else the server does, and the level shows its spots
        public static bool isServerAuthoritative() => !GameModeRules.isStandalone();

        // out of the scene, kept for later
        public static void removeGameObject(BaseObject gameObject)
        {
            gameObject.transform.SetParent(null);
        }
    }
}
