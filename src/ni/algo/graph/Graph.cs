/*
 * Holds an undirected graph of value nodes and finds the cheapest path between two of them with
 * Dijkstra's algorithm, using a caller-supplied cost for each step.
 */
using System;
using System.Collections.Generic;

namespace ni.algo.graph
{
    public class Graph<T>
    {
        private readonly List<Node<T>> nodes = new List<Node<T>>();

        public Node<T> addNode(T value)
        {
            var node = new Node<T>(value);
            nodes.Add(node);
            return node;
        }

        public void link(Node<T> a, Node<T> b)
        {
            // Each node is added to the other's children, so links go both ways; linking the same
            // pair twice adds it twice.
            a.getChildren().Add(b);
            b.getChildren().Add(a);
        }

        public int getNodesCount()
        {
            return nodes.Count;
        }

        public Node<T> getNode(int index)
        {
            return nodes[index];
        }

        /// <summary>
        /// Clears only the node list; the links stored inside the nodes remain.
        /// </summary>
        public void clear()
        {
            nodes.Clear();
        }

        // Dijkstra from one node to another; null when unreachable
        public List<T> findShortestPath(Node<T> from, Node<T> to, Func<T, T, float> cost)
        {
            var distance = new Dictionary<Node<T>, float> { { from, 0f } };
            var previous = new Dictionary<Node<T>, Node<T>>();
            var open = new List<Node<T>> { from };
            while (open.Count > 0)
            {
                // A linear scan picks the open node with the least known distance.
                var current = open[0];
                foreach (var node in open)
                {
                    if (distance[node] < distance[current])
                    {
                        current = node;
                    }
                }
                open.Remove(current);
                // With non-negative costs, the target's distance is final when it is taken from
                // the open list.
                if (current == to)
                {
                    var path = new List<T>();
                    // Follows the predecessors back from the target and prepends each value; when
                    // from equals to, the path holds just that one value.
                    for (var node = to; node != from; node = previous[node])
                    {
                        path.Insert(0, node.getValue());
                    }
                    path.Insert(0, from.getValue());
                    return path;
                }
                foreach (var child in current.getChildren())
                {
                    var d = distance[current] + cost(current.getValue(), child.getValue());
                    float known;
                    // Only a strictly cheaper route replaces a distance. With costs A–B 1, B–C 1
                    // and A–C 3, C first gets 3 via A and then 2 via B, giving the path A, B, C.
                    if (!distance.TryGetValue(child, out known) || d < known)
                    {
                        distance[child] = d;
                        previous[child] = current;
                        if (!open.Contains(child))
                        {
                            open.Add(child);
                        }
                    }
                }
            }
            return null;
        }
    }
}
