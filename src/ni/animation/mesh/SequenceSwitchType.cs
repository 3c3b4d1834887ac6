/*
 * Lists the two sequence switch modes, Normal and Force.
 */
namespace ni.animation.mesh
{
    public enum SequenceSwitchType
    {
        Normal,
        Force
    }
}
