/*
 * Declares a visitor callback that receives one RankNode per Visit call.
 */
namespace Affect;

public interface INodeCallback
{
    void Visit(RankNode node);
}
