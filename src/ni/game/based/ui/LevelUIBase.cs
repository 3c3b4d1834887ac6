namespace ni.game.based.ui
{
    // the window of a level, which the level loader opens and then initializes
    public class LevelUIBase : UIWindowBase
    {
        // the scripts show no worker heads at the base, whatever this says
        protected bool myShowWorkerHeadsAtBase = true;

        public virtual void initialize()
        {
        }
    }
}
