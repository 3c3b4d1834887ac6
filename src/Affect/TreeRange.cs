/*
 * Counts the keys from one key through another by rank: rank of to minus rank of from plus one, so
 * ranks 2 and 5 give 4.
 */
namespace Affect;

using global::Affect;

public class TreeRange
{
    internal TreeRange(OrderedTree tree, System.IComparable from, System.IComparable to)
    {
        RankNode node = tree.Find(from);
        size = tree.RankOfNode(tree.Find(to)) - tree.RankOfNode(node) + 1;
    }
    public int Size
    {
        get
        {
            return size;
        }
    }

    private int size;
}
