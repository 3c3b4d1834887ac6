/*
 * Keeps IComparable keys in a red-black binary search tree whose nodes also carry subtree sizes,
 * so keys can be found, ranked and fetched by position along one root-to-leaf path. Missing
 * children and the root's parent are represented by one shared sentinel node of size 0, so size
 * sums and rotations need no null checks. Add and TryFind descend, attach a node and call
 * FixAfterInsert; RemoveNode splices a node out and calls FixAfterRemove; both fixups recolor and
 * rotate, and the rotations recompute sizes. RankOfNode, KeyAt and IndexOf read those sizes, so
 * every change must keep each size equal to the number of nodes in that subtree.
 */
namespace Affect;

public class OrderedTree
{
    /// <summary>
    /// The sentinel links to itself on all three sides, and its size of 0 makes left.size + 1
    /// correct for a node with no left child; an empty tree is root == sentinel.
    /// </summary>
    public OrderedTree()
    {
        sentinel = RankNode.Create();
        sentinel.key = "sentinel";
        sentinel.size = 0;
        sentinel.left = sentinel;
        sentinel.right = sentinel;
        sentinel.parent = sentinel;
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
    /// Plain descent; with duplicate keys it stops at the first equal node met, and a miss returns
    /// null rather than the sentinel. CompareTo is called on key, so key must not be null.
    /// </summary>
    public RankNode Find(System.IComparable key)
    {
        RankNode current = root;
        while (current != sentinel)
        {
            int cmp = key.CompareTo(current.key);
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
    /// Returns the 0-based index of key or, when absent, the bitwise complement of the index it
    /// would be inserted at. Example with keys 10, 20, 30: 25 ends left of 30 (rank 2) and gives -2
    /// - 1 = -3 = ~2; 35 ends right of 30 and gives -2 - 2 = -4 = ~3.
    /// </summary>
    public int IndexOf(System.IComparable key)
    {
        // Locate compares against the root's key before checking for the sentinel, so an empty
        // tree is answered here with -1, which is ~0.
        if (root == sentinel)
        {
            return -1;
        }

        RankNode node;
        int side = this.Locate(key, out node);
        if (side == 0)
        {
            return RankOfKey(node.key);
        }

        // Side 1 means key is above the node the search stopped at, so its insertion point is that
        // node's rank plus one.
        if (side == 1)
        {
            return -this.RankOfKey(node.key) - 2;
        }

        return -this.RankOfKey(node.key) - 1;
    }
    /// <summary>
    /// Returns the node with the smallest key not less than key, or null if none exists or it is
    /// greater than upper; a null upper means no bound. Example with keys 10, 20, 30: key 15 with
    /// upper 25 gives 20, and with upper 18 gives null.
    /// </summary>
    public RankNode FindCeiling(System.IComparable key, System.IComparable upper)
    {
        // A key already above upper can have no ceiling within the bound, so the descent is
        // skipped.
        if (root == sentinel || upper != null && key.CompareTo(upper) > 0)
        {
            return null;
        }

        RankNode current = root;
        RankNode above = sentinel;
        while (current != sentinel)
        {
            int cmp = key.CompareTo(current.key);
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
                // Each left turn records the current node as the best candidate so far, since
                // everything further down that way is smaller than it.
                above = current;
                current = current.left;
            }
        }

        if (above == sentinel || upper != null && above.key.CompareTo(upper) > 0)
        {
            return null;
        }

        return above;
    }
    /// <summary>
    /// Starts with the node's 1-based rank inside its own subtree and, climbing to the root, adds
    /// the left subtree plus the parent of every ancestor entered from its right side; subtracting
    /// 1 gives a 0-based index. Example with root 20, left 10, right 30: for 30, rank starts at 0 +
    /// 1 = 1, adds 10's size 1 plus 1 to reach 3, and returns 2.
    /// </summary>
    public int RankOfNode(RankNode node)
    {
        // A null node, as from a missed Find, and a node whose left link is null both give -1.
        if (node == null || node.left == null)
        {
            return -1;
        }

        int rank = node.left.size + 1;
        for (RankNode current = node; current != this.root; current = current.parent)
        {
            if (current == current.parent.right)
            {
                rank = rank + current.parent.left.size + 1;
            }
        }

        return rank - 1;
    }
    public int RankOfKey(System.IComparable key)
    {
        return this.RankOfNode(this.Find(key));
    }
    /// <summary>
    /// Walks down by subtree sizes: a node's 1-based rank within the current subtree is its left
    /// size plus one, and going right subtracts that rank from the wanted index. With root 20, left
    /// 10, right 30, index 2 becomes 3, exceeds 20's rank 2, moves to 30 with 1 remaining, and 30's
    /// rank 1 matches. Out-of-range indexes, including any on an empty tree, return null.
    /// </summary>
    public object KeyAt(int index)
    {
        if (index < 0 || index >= this.count)
        {
            return null;
        }

        // Switches to 1-based so it can be compared directly with left.size + 1.
        index++;
        RankNode node = this.root;
        int rank = node.left.size + 1;
        while (index != rank)
        {
            if (index < rank)
            {
                node = node.left;
            }
            else
            {
                node = node.right;
                index -= rank;
            }

            rank = node.left.size + 1;
        }

        return node.key;
    }
    /// <summary>
    /// Splices out the node itself when it has at most one child, otherwise its in-order successor,
    /// which has no left child, and then copies the successor's key into the node. In the two-child
    /// case the passed node stays in the tree holding a new key, and the successor's node object is
    /// the one detached, so outside RankNode references can see keys move.
    /// </summary>
    public void RemoveNode(RankNode node)
    {
        // A null node, as from a missed Find, or an empty tree is a no-op; count changes only
        // after this check.
        if (node == null || this.count == 0)
        {
            return;
        }

        this.count--;
        RankNode target = node;
        RankNode removed;
        if (target.left == sentinel || target.right == sentinel)
        {
            removed = target;
        }
        else
        {
            removed = this.SuccessorOrSentinel(target);
        }

        RankNode ancestor = removed.parent;
        RankNode child;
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
            target.key = removed.key;
        }

        // Sizes drop by one from the spliced node's old parent up to the root; this includes the
        // target, which is an ancestor of its successor. It runs before the fixup so the rotations
        // there start from correct sizes.
        if (ancestor != sentinel)
        {
            while (ancestor != sentinel)
            {
                ancestor.size--;
                ancestor = ancestor.parent;
            }
        }

        // Only removing a black node (color 0) shortens the black height of a path; removing a red
        // one needs no repair.
        if (removed.color == 0)
        {
            this.FixAfterRemove(child);
        }
    }
    /// <summary>
    /// A missing key makes Find return null, which RemoveNode ignores.
    /// </summary>
    public void Remove(System.IComparable key)
    {
        this.RemoveNode(this.Find(key));
    }
    /// <summary>
    /// On an empty tree this and the other Min and Max methods return null.
    /// </summary>
    public object MaxValue()
    {
        if (count == 0)
        {
            return null;
        }

        return this.MaxFrom(root).key;
    }
    public RankNode MaxNode()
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

        return this.MinFrom(root).key;
    }
    public RankNode MinNode()
    {
        if (count == 0)
        {
            return null;
        }

        return this.MinFrom(root);
    }
    /// <summary>
    /// Duplicates are allowed and land after existing equal keys, since InsertNode sends ties
    /// right. Sizes are raised during the descent, before coloring and rebalancing, and count is
    /// updated last.
    /// </summary>
    public void Add(System.IComparable key)
    {
        RankNode node = new RankNode(key, sentinel);
        this.InsertNode(node);
        this.FixAfterInsert(node);
        count++;
    }
    public void Placeholder(object first, object second)
    {
    }
    /// <summary>
    /// Turns the sentinel returned for the largest node into null.
    /// </summary>
    public RankNode Successor(RankNode node)
    {
        RankNode next = this.SuccessorOrSentinel(node);
        if (next != sentinel)
        {
            return next;
        }

        return null;
    }
    /// <summary>
    /// Descends to key and returns 0 with the matching node, or on a miss the last node visited and
    /// how key compares to it: -1 below, 1 above. Only the final step can set leftEnd or rightEnd,
    /// since stepping onto a sentinel child ends the loop, so exactly one is set on a miss. The
    /// root must not be the sentinel.
    /// </summary>
    private int Locate(System.IComparable key, out RankNode node)
    {
        RankNode current = root;
        RankNode leftEnd = sentinel;
        RankNode rightEnd = sentinel;
        int cmp = key.CompareTo(current.key);
        while (current != sentinel && cmp != 0)
        {
            if (cmp < 0)
            {
                if (current.left == sentinel)
                {
                    leftEnd = current;
                }

                current = current.left;
            }
            else
            {
                if (current.right == sentinel)
                {
                    rightEnd = current;
                }

                current = current.right;
            }
            if (current != sentinel)
            {
                cmp = key.CompareTo(current.key);
            }
        }

        if (current == sentinel)
        {
            if (leftEnd == sentinel)
            {
                node = rightEnd;
                return 1;
            }
            else
            {
                node = leftEnd;
                return -1;
            }
        }
        else
        {
            node = current;
            return 0;
        }
    }
    /// <summary>
    /// Repairs the tree after a black node was removed, with node carrying an extra black; 1 is red
    /// and 0 is black. A red sibling is first rotated up so the sibling becomes black; two black
    /// nephews push the extra black up to the parent; a near red nephew is rotated to the far side;
    /// a far red nephew ends the loop with one rotation at the parent. The two halves mirror each
    /// other.
    /// </summary>
    private void FixAfterRemove(RankNode node)
    {
        while (node != root && node.color == 0)
        {
            RankNode sibling;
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

        // Absorbs the extra black once node is red or the root.
        node.color = 0;
    }
    /// <summary>
    /// Returns null on an empty tree whatever node is passed in; otherwise follows right links to
    /// the largest key under node.
    /// </summary>
    private RankNode MaxFrom(RankNode node)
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
    private RankNode MinFrom(RankNode node)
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
    public RankNode Predecessor(RankNode node)
    {
        RankNode previous = this.PredecessorOrSentinel(node);
        if (previous != sentinel)
        {
            return previous;
        }

        return null;
    }
    /// <summary>
    /// With a left subtree the predecessor is that subtree's maximum; otherwise it is the first
    /// ancestor reached from its right side, or the sentinel for the smallest node.
    /// </summary>
    private RankNode PredecessorOrSentinel(RankNode node)
    {
        if (node.left != sentinel)
        {
            return this.MaxFrom(node.left);
        }

        RankNode above = node.parent;
        while (above != sentinel && node == above.left)
        {
            node = above;
            above = above.parent;
        }

        return above;
    }
    /// <summary>
    /// Mirror of PredecessorOrSentinel: the right subtree's minimum, or the first ancestor reached
    /// from a left child, or the sentinel for the largest node.
    /// </summary>
    private RankNode SuccessorOrSentinel(RankNode node)
    {
        if (node.right != sentinel)
        {
            return this.MinFrom(node.right);
        }

        RankNode above = node.parent;
        while (above != sentinel && node == above.right)
        {
            node = above;
            above = above.parent;
        }

        return above;
    }
    /// <summary>
    /// Find-or-insert: returns true with the existing node on a hit; otherwise adds a node for key,
    /// rebalances and returns false with that new node, so this path never adds a key twice.
    /// </summary>
    public bool TryFind(System.IComparable key, out RankNode node)
    {
        RankNode current = root;
        RankNode above = sentinel;
        while (current != sentinel)
        {
            above = current;
            int cmp = key.CompareTo(current.key);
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
        node = new RankNode(key, sentinel);
        node.parent = above;
        // The first node becomes the root and has no ancestors whose sizes need raising.
        if (above == sentinel)
        {
            root = node;
            this.FixAfterInsert(node);
            return false;
        }

        if (key.CompareTo(above.key) < 0)
        {
            above.left = node;
        }
        else
        {
            above.right = node;
        }

        // Raises each ancestor's size after linking, so the rotations in FixAfterInsert see counts
        // that include the new node.
        while (above != sentinel)
        {
            above.size++;
            above = above.parent;
        }

        this.FixAfterInsert(node);
        return false;
    }
    /// <summary>
    /// Increments each visited node's size during the descent because the new node will end up
    /// below every one of them; ties go right. Callers must run FixAfterInsert afterwards.
    /// </summary>
    private void InsertNode(RankNode node)
    {
        RankNode current = root;
        RankNode above = sentinel;
        System.IComparable key = node.key;
        while (current != sentinel)
        {
            current.size++;
            above = current;
            if (key.CompareTo(current.key) < 0)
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

        if (key.CompareTo(above.key) < 0)
        {
            above.left = node;
            return;
        }

        above.right = node;
    }
    /// <summary>
    /// Colors the new node red and repairs red-red links: a red uncle is recolored and the check
    /// moves up two levels; a black uncle is handled by one or two rotations that end the loop. The
    /// root is forced black at the end.
    /// </summary>
    private void FixAfterInsert(RankNode node)
    {
        node.color = 1;
        while (node != this.root && node.parent.color == 1)
        {
            RankNode parentNode = node.parent;
            RankNode grandparent = parentNode.parent;
            if (parentNode == grandparent.left)
            {
                RankNode uncle = grandparent.right;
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
                RankNode uncle = grandparent.left;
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

        this.root.color = 0;
    }
    /// <summary>
    /// Lifts node's right child into node's place. The pivot now spans exactly what node spanned,
    /// so it takes node's old size, and node's size is rebuilt from its new children using the
    /// sentinel's size 0. Example: node of size 5 with left size 1 and a pivot whose left has size
    /// 2 ends with pivot size 5 and node size 1 + 2 + 1 = 4.
    /// </summary>
    private void RotateLeft(RankNode node) {
        RankNode pivot = node.right;
        node.right = pivot.left;
        if (pivot.left != sentinel)
        {
            pivot.left.parent = node;
        }

        pivot.parent = node.parent;
        RankNode above = node.parent;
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
        pivot.size = node.size;
        node.size = node.left.size + node.right.size + 1;
    }
    /// <summary>
    /// Mirror of RotateLeft with the same size bookkeeping.
    /// </summary>
    private void RotateRight(RankNode node)
    {
        RankNode pivot = node.left;
        node.left = pivot.right;
        if (pivot.right != sentinel)
        {
            pivot.right.parent = node;
        }

        pivot.parent = node.parent;
        RankNode above = node.parent;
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
        pivot.size = node.size;
        node.size = node.left.size + node.right.size + 1;
    }
    /// <summary>
    /// Calls the callback on every node in pre-order (node, then left subtree, then right); an
    /// empty tree or null callback does nothing. Recursion depth equals the tree height.
    /// </summary>
    public void VisitAll(INodeCallback callback)
    {
        if (root == sentinel || callback == null)
        {
            return;
        }
        this.VisitAll(callback, root);
    }
    private void VisitAll(INodeCallback callback, RankNode node)
    {
        callback.Visit(node);
        if (node.left != sentinel)
        {
            this.VisitAll(callback, node.left);
        }

        if (node.right != sentinel)
        {
            this.VisitAll(callback, node.right);
        }
    }
    public void Traverse()
    {
        this.TraverseFrom(root);
    }
    private void TraverseFrom(RankNode node)
    {
    }

  /// <summary>
  /// Shared end marker; compared by reference throughout, never by key.
  /// </summary>
  internal RankNode sentinel;

  /// <summary>
  /// Equals the sentinel when the tree is empty.
  /// </summary>
  private RankNode root;

  /// <summary>
  /// KeyAt and the Min and Max methods rely on it for emptiness and range checks.
  /// </summary>
  private int count;
}
