/*
 * A particles object whose play and stop only flip its isPlaying flag.
 */
namespace ni.game.based
{
    public class ParticlesObject : BaseObject
    {
        public bool isPlaying;

        public void play()
        {
            isPlaying = true;
        }

        public void stop()
        {
            isPlaying = false;
        }
    }
}
