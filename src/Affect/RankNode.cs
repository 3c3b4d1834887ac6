/*
 * Stores a comparable key, a color byte, a size count and parent, left and right links. Create
 * builds a sentinel whose links point back to itself, and every other node starts with all three
 * links set to the sentinel it is given.
 */
namespace Affect;

public class RankNode
{
    public System.IComparable Key
    {
        get
        {
            return key;
        }
        set
        {
            key = value;
        }
    }
    internal static RankNode Create()
    {
        return new RankNode();
    }
    private RankNode()
    {
        // The sentinel has size 0 and links only to itself, so following its links never reaches
        // null.
        size = 0;
        parent = this;
        left = this;
        right = this;
    }
    internal RankNode(System.IComparable key, RankNode nil)
    {
        this.key = key;
        size = 1;
        parent = nil;
        left = nil;
        right = nil;
    }

  public void Touch()
  {
    object _ = key;
  }

  public string Describe()
  {
    // A node with a null key, such as the sentinel, describes as an empty string.
    if (key == null)
    {
      return string.Empty;
    }

    return key.ToString() + " " + color.ToString() + " " + size.ToString();
  }

  internal RankNode left;

  internal RankNode right;

  internal RankNode parent;

  internal byte color;

  internal System.IComparable key;

  internal int size;
}
