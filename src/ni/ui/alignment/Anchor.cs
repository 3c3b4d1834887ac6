/*
 * The sides a layout rule can pin to; CB places its target under the other text for TOP.
 */
namespace ni.ui.alignment
{
    public enum Anchor
    {
        TOP
    }
}
