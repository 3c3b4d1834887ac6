namespace Affect;

public interface INodeCallback
{
    void A(RankNode node);
}
