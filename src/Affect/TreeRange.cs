namespace Affect;

using global::Affect;

public class TreeRange
{
    internal TreeRange(OrderedTree tree, System.IComparable from, System.IComparable to)
    {
        size = tree.RankOfNode(tree.Find(to)) - tree.RankOfNode(tree.Find(from)) + 1;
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
