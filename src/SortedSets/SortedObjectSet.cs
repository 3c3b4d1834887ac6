/*
 * Keeps objects in a red-black binary search tree ordered by an optional IComparer, or by the
 * objects' own IComparable when none is given. It stores no subtree sizes, so it offers lookups,
 * floor and ceiling queries, neighbors and removal but no ranks. Links that lead nowhere point at
 * a self-linked sentinel; Add and TryFind attach a node and call FixAfterInsert, RemoveNode
 * splices and calls FixAfterRemove, and both fixups rotate through RotateLeft and RotateRight.
 * Every comparison goes through Compare.
 */
namespace SortedSets;

using global::Affect;

public class SortedObjectSet
{
    /// <summary>
    /// Builds a sentinel linked to itself, replacing the one made by the field initializer, and
    /// marks the set empty by pointing root at it.
    /// </summary>
    public SortedObjectSet()
    {
        sentinel = ValueNode.Create();
        sentinel.data = "sentinel";
        sentinel.left = sentinel;
        sentinel.right = sentinel;
        sentinel.parent = sentinel;
        root = sentinel;
    }
    /// <summary>
    /// A null comparer leaves Compare falling back to IComparable.
    /// </summary>
    public SortedObjectSet(System.Collections.IComparer comparer): this()
    {
        this.comparer = comparer;
    }
    /// <summary>
    /// Drops every element at once by resetting root and count; the old nodes are not unlinked, so
    /// ValueNode references held outside still point into the discarded tree.
    /// </summary>
    public void Clear()
    {
        count = 0;
        root = sentinel;
    }
    public int Count
    {
        get
        {
            return count;
        }
    }
    /// <summary>
    /// Stops at the first equal element on the search path and returns null, not the sentinel, on a
    /// miss.
    /// </summary>
    public ValueNode Find(object value)
    {
        ValueNode current = root;
        while (current != sentinel)
        {
            int cmp = this.Compare(value, current.data);
            if (cmp == 0)
            {
                return current;
            }
            if (cmp < 0)
            {
                current = current.left;
            }
            else
            {
                current = current.right;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the node equal to value or, failing that, the one with the largest element below it;
    /// null when neither exists. An equal node does not end the search: it keeps going left, so the
    /// last equal node met, the earliest in order on that path, wins. Example with 10, 20, 30:
    /// Floor(25) gives 20 and Floor(5) gives null.
    /// </summary>
    public ValueNode Floor(object value)
    {
        if (root == sentinel)
        {
            return null;
        }

        ValueNode current = root;
        ValueNode below = sentinel;
        ValueNode match = null;
        while (current != sentinel)
        {
            int cmp = this.Compare(value, current.data);
            if (cmp == 0)
            {
                match = current;
            }
            if (cmp <= 0)
            {
                current = current.left;
            }
            else
            {
                // Each right turn records the current node, since it is below value and everything
                // still ahead is larger than it.
                below = current;
                current = current.right;
            }
        }

        if (match != null)
        {
            return match;
        }

        if (below == sentinel)
        {
            return null;
        }

        return below;
    }
    /// <summary>
    /// Returns the node with the largest element strictly below value, or null; unlike Floor, an
    /// equal element is never returned. Example with 10, 20, 30: LowerBound(20) gives 10.
    /// </summary>
    public ValueNode LowerBound(object value)
    {
        if (root == sentinel)
        {
            return null;
        }

        ValueNode current = root;
        ValueNode below = sentinel;
        while (current != sentinel)
        {
            if (this.Compare(value, current.data) <= 0)
            {
                current = current.left;
            }
            else
            {
                below = current;
                current = current.right;
            }
        }

        if (below == sentinel)
        {
            return null;
        }

        return below;
    }
    /// <summary>
    /// Returns the node equal to value or holding the smallest element above it, or null if none
    /// exists or it is greater than upper; a null upper means no bound. Example with 10, 20, 30:
    /// Ceiling(15, 25) gives 20 and Ceiling(15, 18) gives null.
    /// </summary>
    public ValueNode Ceiling(object value, object upper)
    {
        if (root == sentinel || upper != null && this.Compare(value, upper) > 0)
        {
            return null;
        }

        ValueNode current = root;
        ValueNode above = sentinel;
        while (current != sentinel)
        {
            int cmp = this.Compare(value, current.data);
            if (cmp == 0)
            {
                return current;
            }
            if (cmp > 0)
            {
                current = current.right;
            }
            else
            {
                above = current;
                current = current.left;
            }
        }

        if (above == sentinel || upper != null && this.Compare(above.data, upper) > 0)
        {
            return null;
        }

        return above;
    }
    /// <summary>
    /// Uses the same splice as OrderedTree: a node with two children keeps its place and takes its
    /// successor's data, and the successor's node is the one detached, so outside references may
    /// see data move. There are no sizes to adjust.
    /// </summary>
    public void RemoveNode(ValueNode node)
    {
        if (node == null || count == 0)
        {
            return;
        }

        count--;
        ValueNode target = node;
        ValueNode removed;
        if (target.left == sentinel || target.right == sentinel)
        {
            removed = target;
        }
        else
        {
            removed = this.FindSuccessor(target);
        }

        ValueNode child;
        if (removed.left != sentinel)
        {
            child = removed.left;
        }
        else
        {
            child = removed.right;
        }

        // Assigned even when child is the sentinel, because FixAfterRemove climbs from child
        // through parent.
        child.parent = removed.parent;
        if (removed.parent == sentinel)
        {
            root = child;
        }
        else
        {
            if (removed == removed.parent.left)
            {
                removed.parent.left = child;
            }
            else
            {
                removed.parent.right = child;
            }
        }

        if (removed != target)
        {
            target.data = removed.data;
        }

        // Only a black node's removal (color 0) breaks equal black height.
        if (removed.color == 0)
        {
            this.FixAfterRemove(child);
        }
    }
    /// <summary>
    /// A missing value makes Find return null, which RemoveNode ignores.
    /// </summary>
    public void Remove(object value)
    {
        this.RemoveNode(this.Find(value));
    }
    public object MaxValue()
    {
        if (count == 0)
        {
            return null;
        }

        return this.MaxFrom(root).data;
    }
    /// <summary>
    /// Returns null instead of the sentinel for an empty set.
    /// </summary>
    public ValueNode RootNode()
    {
        if (root == sentinel)
        {
            return null;
        }

        return root;
    }
    public ValueNode MaxNode()
    {
        if (count == 0)
        {
            return null;
        }

        return this.MaxFrom(root);
    }
    public object MinValue()
    {
        if (count == 0)
        {
            return null;
        }

        return this.MinFrom(root).data;
    }
    public ValueNode MinNode()
    {
        if (count == 0)
        {
            return null;
        }

        return this.MinFrom(root);
    }
    /// <summary>
    /// Equal elements are kept as separate nodes; InsertNode places them after the existing ones.
    /// </summary>
    public void Add(object value)
    {
        ValueNode node = new ValueNode(value, sentinel);
        this.InsertNode(node);
        this.FixAfterInsert(node);
        count++;
    }
    public void Placeholder(object first, object second)
    {
    }
    /// <summary>
    /// Red-black delete repair with 1 as red and 0 as black: a red sibling is made black by
    /// rotating at the parent, two black nephews push the extra black up, a near red nephew is
    /// rotated to the far side, and a far red nephew finishes with a rotation at the parent.
    /// </summary>
    private void FixAfterRemove(ValueNode node)
    {
        while (node != root && node.color == 0)
        {
            ValueNode sibling;
            if (node == node.parent.left)
            {
                sibling = node.parent.right;
                if (sibling.color == 1)
                {
                    sibling.color = 0;
                    node.parent.color = 1;
                    this.RotateLeft(node.parent);
                    sibling = node.parent.right;
                }

                if (sibling.left.color == 0 && sibling.right.color == 0)
                {
                    sibling.color = 1;
                    node = node.parent;
                }
                else if (sibling.right.color == 0)
                {
                    sibling.left.color = 0;
                    sibling.color = 1;
                    this.RotateRight(sibling);
                    sibling = node.parent.right;
                }
                else
                {
                    sibling.color = node.parent.color;
                    node.parent.color = 0;
                    sibling.right.color = 0;
                    this.RotateLeft(node.parent);
                    node = root;
                }
            }
            else
            {
                sibling = node.parent.left;
                if (sibling.color == 1)
                {
                    sibling.color = 0;
                    node.parent.color = 1;
                    this.RotateRight(node.parent);
                    sibling = node.parent.left;
                }

                if (sibling.right.color == 0 && sibling.left.color == 0)
                {
                    sibling.color = 1;
                    node = node.parent;
                }
                else if (sibling.left.color == 0)
                {
                    sibling.right.color = 0;
                    sibling.color = 1;
                    this.RotateLeft(sibling);
                    sibling = node.parent.left;
                }
                else
                {
                    sibling.color = node.parent.color;
                    node.parent.color = 0;
                    sibling.left.color = 0;
                    this.RotateRight(node.parent);
                    node = root;
                }
            }
        }

        node.color = 0;
    }
    /// <summary>
    /// Null on an empty set regardless of the node passed in.
    /// </summary>
    private ValueNode MaxFrom(ValueNode node)
    {
        if (root == sentinel)
        {
            return null;
        }

        while (node.right != sentinel)
        {
            node = node.right;
        }

        return node;
    }
    private ValueNode MinFrom(ValueNode node)
    {
        if (root == sentinel)
        {
            return null;
        }

        while (node.left != sentinel)
        {
            node = node.left;
        }

        return node;
    }
    /// <summary>
    /// Converts the sentinel returned after the largest element into null.
    /// </summary>
    public ValueNode Successor(ValueNode node)
    {
        ValueNode next = this.FindSuccessor(node);
        if (next != sentinel)
        {
            return next;
        }

        return null;
    }
    public ValueNode Predecessor(ValueNode node)
    {
        ValueNode previous = this.PredecessorOrSentinel(node);
        if (previous != sentinel)
        {
            return previous;
        }

        return null;
    }
    private ValueNode PredecessorOrSentinel(ValueNode node)
    {
        if (node.left != sentinel)
        {
            return this.MaxFrom(node.left);
        }

        ValueNode above = node.parent;
        while (above != sentinel && node == above.left)
        {
            node = above;
            above = above.parent;
        }

        return above;
    }
    /// <summary>
    /// Public, and unlike Successor returns the sentinel itself for the largest element, so callers
    /// must compare the result with sentinel rather than null. Otherwise it is the right subtree's
    /// minimum or the first ancestor reached from a left child.
    /// </summary>
    public ValueNode FindSuccessor(ValueNode node)
    {
        if (node.right != sentinel)
        {
            return this.MinFrom(node.right);
        }

        ValueNode above = node.parent;
        while (above != sentinel && node == above.right)
        {
            node = above;
            above = above.parent;
        }

        return above;
    }
    /// <summary>
    /// Find-or-insert: true with the existing node on a hit; otherwise inserts value, rebalances
    /// and returns false with the new node. There are no sizes to update.
    /// </summary>
    public bool TryFind(object value, out ValueNode node)
    {
        ValueNode current = root;
        ValueNode above = sentinel;
        while (current != sentinel)
        {
            above = current;
            int cmp = this.Compare(value, current.data);
            if (cmp < 0)
            {
                current = current.left;
            }
            else if (cmp > 0)
            {
                current = current.right;
            }
            else if (cmp == 0)
            {
                node = current;
                return true;
            }
        }

        count++;
        node = new ValueNode(value, sentinel);
        node.parent = above;
        if (above == sentinel)
        {
            root = node;
            this.FixAfterInsert(node);
            return false;
        }

        if (this.Compare(value, above.data) < 0)
        {
            above.left = node;
        }
        else
        {
            above.right = node;
        }

        this.FixAfterInsert(node);
        return false;
    }
    /// <summary>
    /// Plain descent that sends ties right; coloring and rebalancing are left to FixAfterInsert,
    /// which callers must run next.
    /// </summary>
    private void InsertNode(ValueNode node)
    {
        ValueNode current = root;
        ValueNode above = sentinel;
        object value = node.data;
        while (current != sentinel)
        {
            above = current;
            if (this.Compare(value, current.data) < 0)
            {
                current = current.left;
            }
            else
            {
                current = current.right;
            }
        }

        node.parent = above;
        if (above == sentinel)
        {
            root = node;
            return;
        }

        if (this.Compare(value, above.data) < 0)
        {
            above.left = node;
            return;
        }

        above.right = node;
    }
    /// <summary>
    /// Colors the new node red; while its parent is red, a red uncle is recolored black with the
    /// grandparent turned red and the check moved up, and a black uncle is handled by at most two
    /// rotations. The root is forced black at the end.
    /// </summary>
    private void FixAfterInsert(ValueNode node)
    {
        node.color = 1;
        while (node != root && node.parent.color == 1)
        {
            ValueNode parentNode = node.parent;
            ValueNode grandparent = parentNode.parent;
            if (parentNode == grandparent.left)
            {
                ValueNode uncle = grandparent.right;
                if (uncle.color == 1)
                {
                    parentNode.color = 0;
                    uncle.color = 0;
                    grandparent.color = 1;
                    node = grandparent;
                }
                else if (node == parentNode.right)
                {
                    node = parentNode;
                    this.RotateLeft(node);
                }
                else
                {
                    parentNode.color = 0;
                    grandparent.color = 1;
                    this.RotateRight(grandparent);
                }
            }
            else
            {
                ValueNode uncle = grandparent.left;
                if (uncle.color == 1)
                {
                    parentNode.color = 0;
                    uncle.color = 0;
                    grandparent.color = 1;
                    node = grandparent;
                }
                else if (node == parentNode.left)
                {
                    node = parentNode;
                    this.RotateRight(node);
                }
                else
                {
                    parentNode.color = 0;
                    grandparent.color = 1;
                    this.RotateLeft(grandparent);
                }
            }
        }

        root.color = 0;
    }
    /// <summary>
    /// Moves node's right child into node's place, keeping in-order order and fixing the parent
    /// links of all touched nodes; no sizes are kept here.
    /// </summary>
    private void RotateLeft(ValueNode node)
    {
        ValueNode pivot = node.right;
        node.right = pivot.left;
        if (pivot.left != sentinel)
        {
            pivot.left.parent = node;
        }

        pivot.parent = node.parent;
        ValueNode above = node.parent;
        if (above == sentinel)
        {
            root = pivot;
        }
        else
        {
            if (node == above.left)
            {
                above.left = pivot;
            }
            else
            {
                above.right = pivot;
            }
        }

        pivot.left = node;
        node.parent = pivot;
    }
    private void RotateRight(ValueNode node)
    {
        ValueNode pivot = node.left;
        node.left = pivot.right;
        if (pivot.right != sentinel)
        {
            pivot.right.parent = node;
        }

        pivot.parent = node.parent;
        ValueNode above = node.parent;
        if (above == sentinel)
        {
            root = pivot;
        }
        else
        {
            if (node == above.right)
            {
                above.right = pivot;
            }
            else
            {
                above.left = pivot;
            }
        }

        pivot.right = node;
        node.parent = pivot;
    }
    /// <summary>
    /// Visits every node in pre-order, node first, then left subtree, then right; an empty set or
    /// null visitor is a no-op.
    /// </summary>
    public void VisitAll(INodeVisitor visitor)
    {
        if (root == sentinel || visitor == null)
        {
            return;
        }

        this.VisitAll(visitor, root);
    }
    private void VisitAll(INodeVisitor visitor, ValueNode node)
    {
        visitor.Visit(node);
        if (node.left != sentinel)
        {
            this.VisitAll(visitor, node.left);
        }

        if (node.right != sentinel)
        {
            this.VisitAll(visitor, node.right);
        }
    }
    public void Traverse()
    {
        this.TraverseFrom(root);
    }
    private void TraverseFrom(ValueNode node)
    {
    }
    /// <summary>
    /// Without a comparer, first must implement IComparable: otherwise the cast throws
    /// InvalidCastException, and a null first throws NullReferenceException.
    /// </summary>
    private int Compare(object first, object second)
    {
        if (comparer != null)
        {
            return comparer.Compare(first, second);
        }

        return ((System.IComparable)first).CompareTo(second);
    }

    /// <summary>
    /// Equals the sentinel when the set is empty.
    /// </summary>
    private ValueNode root;
    private int count;

    /// <summary>
    /// Null means elements compare themselves.
    /// </summary>
    private readonly System.Collections.IComparer comparer;

    /// <summary>
    /// Replaced in the constructor by a self-linked node; every link that leads nowhere is that one
    /// object.
    /// </summary>
    internal readonly ValueNode sentinel = ValueNode.Create();
}
