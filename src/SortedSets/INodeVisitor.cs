/*
 * Declares a visitor interface that takes one ValueNode per Visit call.
 */
namespace SortedSets;

using global::Affect;

public interface INodeVisitor
{
    void Visit(ValueNode node);
}
