/*
 * Uses the same link layout as RankNode but holds any object and keeps no size count. The sentinel
 * from Create links to itself, and other nodes start with every link set to the sentinel passed
 * in.
 */
namespace Affect;

public class ValueNode
{
    public virtual object Value
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
    internal static ValueNode Create()
    {
        return new ValueNode();
    }
    protected ValueNode()
    {
        parent = this;
        left = this;
        right = this;
    }
    internal ValueNode(object data, ValueNode nil)
    {
        this.data = data;
        parent = nil;
        left = nil;
        right = nil;
    }

  public void Touch()
  {
    object _ = data;
  }

  public string Describe()
  {
    // Null data, as in the sentinel, gives an empty string.
    if (data == null)
    {
      return string.Empty;
    }

    return data.ToString() + " " + color.ToString();
  }

  internal ValueNode left;

  internal ValueNode right;

  internal ValueNode parent;

  internal byte color;

  internal object data;
}
