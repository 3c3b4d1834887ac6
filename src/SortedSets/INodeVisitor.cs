namespace SortedSets;

using global::Affect;

public interface INodeVisitor
{
    void A(ValueNode node);
}
