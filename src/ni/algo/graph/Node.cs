/*
 * A graph vertex holding a fixed value and a mutable list of neighbours, which Graph.link edits
 * directly through getChildren.
 */
using System.Collections.Generic;

namespace ni.algo.graph
{
    public class Node<T>
    {
        private readonly T value;
        private readonly List<Node<T>> children = new List<Node<T>>();

        public Node(T value)
        {
            this.value = value;
        }

        public T getValue()
        {
            return value;
        }

        public List<Node<T>> getChildren()
        {
            return children;
        }
    }
}
