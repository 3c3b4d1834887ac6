/*
 * Keeps every spot of the level in one static list and finds paths over them. Spots are added by
 * createSpot, and createEntityForSpot also builds an entity showing a spot graphic; they are
 * removed by entity or all at once, and each change marks the cached graph stale. findPath
 * rebuilds the graph on its first use after a change, linking spots whose circles touch. It then
 * runs the graph's shortest-path search between the spots nearest the two points and returns their
 * positions.
 */
using System.Collections.Generic;
using Game.Systems;
using Game.Units;
using Game.Work;
using ni.algo.graph;
using ni.animation.mesh;
using ni.game.based;
using ni.utils;
using ni.utils.str;
using UnityEngine;

namespace ni.game.spots
{
    public static class SpotManager
    {
        /// <summary>
        /// Order matters: node i of the cached graph is built from spots[i], and findPath maps a
        /// spot to its node by that index.
        /// </summary>
        private static readonly List<SpotNode> spots = new List<SpotNode>();
        private static readonly Graph<SpotNode> graph = new Graph<SpotNode>();
        /// <summary>
        /// False after any add, remove or clear; findPath rebuilds the graph only then, so repeated
        /// queries on an unchanged level reuse it.
        /// </summary>
        private static bool graphValid;

        public static SpotNode createSpot(int type, float x, float y, int layer, float radius)
        {
            var spot = new SpotNode(type, x, y, layer, radius);
            spots.Add(spot);
            graphValid = false;
            return spot;
        }

        // a spot that the level shows: an entity with the spot's graphic
        public static Entity createEntityForSpot(int type, float x, float y, int layer, float radius)
        {
            // Until myEntity is set a few lines below, getSpot cannot find this spot by its
            // entity.
            var spot = createSpot(type, x, y, layer, radius);
            var graphic = BaseObject.createObject<MeshAnimator>("spot");
            spot.myEntity = EntityUtils.createEntityWithCommonComponents(new Entity("spot"));
            graphic.setEntity(spot.myEntity);
            spot.myEntity.get<GraphicComponent>(GraphicComponent.type).setGameObject(graphic);
            spot.myEntity.get<LayerComponent>(LayerComponent.LayerTypeId).Owner = graphic;
            spot.myEntity.get<Named>(Named.type).setName(Str.create("spot"));
            return spot.myEntity;
        }

        public static SpotNode getSpot(SystemContext entity) => spots.Find(spot => spot.myEntity == entity);

        public static void removeSpot(SystemContext entity)
        {
            // getSpot gives null when no spot has this entity; Remove then finds nothing and
            // returns false, and the graph stays valid.
            if (spots.Remove(getSpot(entity)))
            {
                graphValid = false;
            }
        }

        public static void clear()
        {
            spots.Clear();
            graphValid = false;
        }

        // spots whose circles touch are neighbours
        public static void buildGraph(Graph<SpotNode> target)
        {
            // One node per spot, in list order, so nodes[i] and spots[i] describe the same spot;
            // nodes are added to whatever the target already holds, which is why findPath clears
            // it first.
            var nodes = spots.ConvertAll(target.addNode);
            for (var i = 0; i < nodes.Count; i++)
            {
                // Each pair is tested once, with j always after i.
                for (var j = i + 1; j < nodes.Count; j++)
                {
                    // Touching or overlapping circles link: spots at (0,0) with radius 1 and (3,0)
                    // with radius 2 are 3 apart, and 3 <= 1 + 2, so they link; at (3.1,0) they
                    // would not.
                    if (spots[i].distanceTo(spots[j].x, spots[j].y) <= spots[i].radius + spots[j].radius)
                    {
                        target.link(nodes[i], nodes[j]);
                    }
                }
            }
        }

        public static SpotNode findNearestSpot(Vector2 position)
        {
            SpotNode nearest = null;
            foreach (var spot in spots)
            {
                // Strict < keeps the first of equally near spots; with no spots the loop never
                // runs and null is returned.
                if (nearest == null || spot.distanceTo(position.x, position.y) < nearest.distanceTo(position.x, position.y))
                {
                    nearest = spot;
                }
            }
            return nearest;
        }

        // the way over the spots from the spot nearest to one point to the spot nearest to another, as (x, y, layer)
        public static List<Vector3> findPath(Vector2 from, Vector2 to)
        {
            if (!graphValid)
            {
                // Cleared first because buildGraph only adds to the graph it is given.
                graph.clear();
                buildGraph(graph);
                graphValid = true;
            }
            var start = findNearestSpot(from);
            var end = findNearestSpot(to);
            var path = new List<Vector3>();
            // Both ends come from the same list, so a null start means no spots exist and end is
            // null too.
            if (start == null)
            {
                return path;
            }
            // Edge cost is the straight distance between the centres of the two spots.
            var spotsOnWay = graph.findShortestPath(graph.getNode(spots.IndexOf(start)), graph.getNode(spots.IndexOf(end)), (a, b) => a.distanceTo(b.x, b.y));
            // A null result from the search gives an empty path.
            foreach (var spot in spotsOnWay ?? new List<SpotNode>())
            {
                path.Add(new Vector3(spot.x, spot.y, spot.layer));
            }
            return path;
        }
    }
}
