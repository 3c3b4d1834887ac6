/*
 * Alignment choices for setAlignment; Center is the sole member.
 */
namespace ni.game.based.text
{
    public enum NITextAlignmentOptions
    {
        Center
    }
}
