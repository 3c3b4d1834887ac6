/*
 * Holds a level's entities in one list per layer, loads them from JSON and saves them back, and
 * sets up the level's runtime behaviour after loading. Loading runs _unSerializeImpl, which walks
 * the saved layers and turns each record into a spot or an entity through createEntity and
 * onEntityLoaded/addEntity. Once every layer is loaded, it binds the queued entities to spots.
 * onLoaded pauses the clock until the first accepted click and schedules initAfterLoading, which
 * builds the spot graph, blocks spots, turns triggers into tasks and weather listeners, and hooks
 * entity clicks. The myMovingEntities flag is shared by addEntity, swapLayers and the
 * LayerChangedEvent listener so that layer changes made here are not applied to the lists twice.
 * Production-speed boosts are tracked per label, each with its own add-label listener and list of
 * boosted features, and four small event types for level load state follow the class.
 */
using System;
using System.Collections.Generic;
using ni.algo.graph;
using ni.events;
using UnityEngine;
using Object = System.Object;
using ni.serialization;
using ni.animation;
using ni.animation.mesh;
using ni.game.logic;
using ni.utils;
using ni.utils.math;
using ni.utils.str;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.game.logic.workqueue;
using ni.game.spots;
using ni.ui;
using ni.utils.draw;
using Affect;
using BehaviorTree.Composites;
using Game.Systems;
using Game.Units;
using Game.Work;
using Hashing;
using SortedSets;
using TweenEditor;
using ni.tween.ease;

namespace ni.game.based
{
    public class EELevelObject : LevelObject
    {
        /// <summary>
        /// Static, so it is shared by every level instance. The mouse listener in onLoaded unpauses
        /// the clock and unregisters itself only while this is true, and it clears the flag on the
        /// first accepted click; after that, later listeners no longer unpause or unregister.
        /// </summary>
        public static bool myWaitForFirstClick = true;
        public static float myCharacterRunSpeedCoeff = 1.0f;
        public static float myCharacterJobSpeedCoeff = 1.0f;
        public static float myWorkerRunSpeedCoeff = 1.0f;
        public static float myWorkerJobSpeedCoeff = 1.0f;

        /// <summary>
        /// Parent object for the lines drawn between graph spots; buildGraph destroys and recreates
        /// it on each call.
        /// </summary>
        private BaseObject myTechnicalObject;
        private IListenerHolder myTriggerEventListenerHolder = null;

        /// <summary>
        /// One entity list per layer, indexed by layer number, created once by initialiseLayers.
        /// List order is the order serialize writes, and it is what moveEntityUpOnLayer and
        /// moveEntityDownOnLayer change.
        /// </summary>
        private readonly List<Entity>[] myGameObjects = initialiseLayers();
        private readonly Graph<SpotNode> myGraph = new Graph<SpotNode>();
        private readonly List<Task> myTasks = new List<Task>();
        /// <summary>
        /// Set while this class changes layer numbers itself, so the LayerChangedEvent listener
        /// registered in onLoaded ignores those changes instead of moving the entity between lists
        /// a second time.
        /// </summary>
        private bool myMovingEntities;

        private static readonly List<Str> spotTypeNamesList = new List<Str>(){ Str.create("spot_blue"), Str.create("spot_yellow"), Str.create("spot_green") };
        /// <summary>
        /// Static queue that createEntity fills with non-decor entities on non-server-authoritative
        /// builds; _unSerializeImpl drains it after all layers are loaded.
        /// </summary>
        protected static readonly ArrayList<Entity> myEntitiesForBinding = new ArrayList<Entity>(1024);
        /// <summary>
        /// Shared highlight animator, created lazily by addSpecialSelector and reused afterwards;
        /// being static, it is not tied to one level instance.
        /// </summary>
        private static MeshAnimator mySpecialSelector;
        /// <summary>
        /// One AddLabelActionEvent listener per label while that label's boost coefficient differs
        /// from 1; applyProductionSpeedBooster removes the entry when the coefficient returns to 1.
        /// </summary>
        private readonly ValueMap<Str, IListenerHolder> myAddLabelListeners = new ValueMap<Str, IListenerHolder>();
        /// <summary>
        /// Per label, the production features whose timerCoeff the boost sets; this class only ever
        /// adds to these lists.
        /// </summary>
        private readonly ValueMap<Str, List<FeatureBase>> myFeaturesUnderBoostProductionSpeed = new ValueMap<Str, List<FeatureBase>>();
        private ITween mySpecialSelectorTween;
        public SystemContext myWorkerBase;

        /// <summary>
        /// Find listener handed to createEntityFindListener in initAfterLoading; only removal does
        /// work, clearing the entity from the name and alias lookups.
        /// </summary>
        private class NamedObjects : EntityListener
        {
            public void entityAdded(SystemContext entity)
            {
            }

            public void entityRemoved(SystemContext entity)
            {
                var namedObject = entity.get<Named>(Named.type);
                // An entity with a null or empty name has no name entry, so only its alias entry
                // is cleared.
                if (!Str.isNullOrEmpty(namedObject.getName()))
                {
                    Named.removeEntityFromNamedObjects(namedObject.getName(), (Entity)entity.getOwner());
                }

                EntityHelper.removeEntityFromNamedObjectsByAlias((Entity)entity.getOwner());
            }
        }

        /// <summary>
        /// Called from the field initializer, so every layer list exists before any constructor
        /// body or load step runs.
        /// </summary>
        private static List<Entity>[] initialiseLayers()
        {
            var list = new List<Entity>[GameModeRules.layerCount()];
            for (var i = 0; i < GameModeRules.layerCount(); i++)
            {
                list[i] = new List<Entity>();
            }

            return list;
        }

        public Graph<SpotNode> getSpotGraph()
        {
            return myGraph;
        }

        /// <summary>
        /// Rebuilds the spot graph from SpotManager and recreates the technical layer. When
        /// ErrorLog.isServerAuthoritative() is true, a line is drawn for each edge whose two spots
        /// both have active game objects. Otherwise the layer is created empty.
        /// </summary>
        public void buildGraph()
        {
            myGraph.clear();
            SpotManager.buildGraph(myGraph);

            // The previous technical layer is destroyed first, so repeated calls do not leave old
            // lines behind.
            if (myTechnicalObject != null)
            {
                myTechnicalObject.destroy();
            }

            if (ErrorLog.isServerAuthoritative())
            {
                myTechnicalObject = BaseObject.createObject<BaseObject>(null, true);
                myTechnicalObject.name = "Technical Layer";
                for (var i = 0; i < myGraph.getNodesCount(); i++)
                {
                    Node<SpotNode> firstNode = myGraph.getNode(i);
                    var firstSpot = firstNode.getValue()
                        .myEntity.get<GraphicComponent>(GraphicComponent.type);
                    // An inactive source spot skips all of its edges; an inactive child skips only
                    // that one edge.
                    if (!firstSpot.getGameObject()._sys_gameObject.activeSelf)
                    {
                        continue;
                    }

                    List<Node<SpotNode>> childrenNode = firstNode.getChildren();
                    for (var j = 0; j < childrenNode.Count; j++)
                    {
                        var secondSpot = childrenNode[j]
                            .getValue().myEntity.get<GraphicComponent>(GraphicComponent.type);
                        if(!secondSpot.getGameObject()._sys_gameObject.activeSelf)
                        {
                            continue;
                        }

                        // Both endpoints are shifted by -1 on z from the spot positions, and both
                        // line widths are 0.025.
                        var line = DrawUtils.createLine(
                            firstSpot.getGameObject()._sys_transform
                                .position + new Vector3(0, 0, -1), 
                            secondSpot.getGameObject()._sys_transform.position  + new Vector3(0, 0, -1), 0.025f, 0.025f);
                        line.transform.SetParent(myTechnicalObject.transform);
                    }
                }
            }
            else
            {
                myTechnicalObject = BaseObject.createObject<BaseObject>(null, true);
                myTechnicalObject.name = "Technical Layer";
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller's changes alter the layer; a layer
        /// outside the array throws.
        /// </summary>
        public List<Entity> getEntities(int layer)
        {
            return myGameObjects[layer];
        }

        /// <summary>
        /// Adds the entity to the layer list and parents its game object under GridgroundLayer at
        /// its grid position. It then attaches a LayerComponent if the entity has none and stores
        /// the layer number on it. The number is set while myMovingEntities is true, so any
        /// LayerChangedEvent raised meanwhile does not add the entity to a list a second time.
        /// </summary>
        public void addEntity(int layer, SystemContext entity)
        {
            // There is no duplicate check; adding the same entity twice puts it in the list twice.
            myGameObjects[layer].Add((Entity)entity);

            var graphicComponent = entity.get<GraphicComponent>(GraphicComponent.type);
            GridgroundLayer.addChild(graphicComponent.getGameObject(), 
                graphicComponent.getGridPosition(), false);
            
            var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);
            if (buildLayerComponent == null)
            {
                buildLayerComponent =
                    entity.attach<LayerComponent>(ErrorLog.myEntityControl.get<LayerComponent>());
                buildLayerComponent.Owner = graphicComponent.getGameObject(); 
            }

            myMovingEntities = true;
            buildLayerComponent.SetLayerNumber(layer);
            myMovingEntities = false;
        }

        /// <summary>
        /// Finds the list through the layer number stored on the LayerComponent, so that number
        /// must match the list that actually holds the entity. The entity is also removed from
        /// SpotManager.
        /// </summary>
        public void removeEntity(SystemContext entity)
        {
            var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);

            myGameObjects[buildLayerComponent.GetLayerNumber()].Remove((Entity)entity);
            SpotManager.removeSpot(entity);
        }

        /// <summary>
        /// Removes the entity from its current list, then re-adds it through addEntity, which
        /// re-parents the game object and stores the new layer number.
        /// </summary>
        public void changeEntityLayer(int layer, SystemContext entity)
        {
            var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);

            myGameObjects[buildLayerComponent.GetLayerNumber()].Remove((Entity)entity);
            addEntity(layer, entity);
        }

        /// <summary>
        /// Swaps the entity with the one after it. For example, with [A, B, C], moving A gives [B,
        /// A, C], and moving C changes nothing. The entity must be in the list its layer number
        /// points to.
        /// </summary>
        public void moveEntityUpOnLayer(SystemContext entity)
        {
            var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);
            var entitiesList = myGameObjects[buildLayerComponent.GetLayerNumber()];
            var index = entitiesList.IndexOf((Entity)entity);
            if (index == entitiesList.Count - 1)
            {
                return;
            }

            var tmp = entitiesList[index + 1];
            entitiesList[index + 1] = (Entity)entity;
            entitiesList[index] = tmp;
        }

        /// <summary>
        /// Mirror of moveEntityUpOnLayer: it swaps with the previous entry, so with [A, B, C],
        /// moving C gives [A, C, B], and the first entity stays put.
        /// </summary>
        public void moveEntityDownOnLayer(SystemContext entity)
        {
            var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);
            var entitiesList = myGameObjects[buildLayerComponent.GetLayerNumber()];

            var index = entitiesList.IndexOf((Entity)entity);
            if (index == 0)
            {
                return;
            }

            var tmp = entitiesList[index - 1];
            entitiesList[index - 1] = (Entity)entity;
            entitiesList[index] = tmp;
        }

        /// <summary>
        /// Exchanges two whole layer lists and renumbers each entity's LayerComponent to match.
        /// Equal or out-of-range layers are ignored. For example, when swapping 1 and 3, entities
        /// from list 1 get number 3 and entities from list 3 get number 1. The two list references
        /// then trade places.
        /// </summary>
        public void swapLayers(int layer, int anotherLayer)
        {
            if (layer == anotherLayer || layer < 0 || anotherLayer < 0 
                                                   || layer >= myGameObjects.Length || anotherLayer >= myGameObjects.Length)
            {
                return;
            }

            // The flag stays set for the whole renumbering, because the lists are moved here by
            // reference and the event listener must not also move single entities.
            myMovingEntities = true;
            var currentLayerEntities = myGameObjects[layer];
            for (var i = 0; i < currentLayerEntities.Count; i++)
            {
                var buildLayerComponent = currentLayerEntities[i].get<LayerComponent>(LayerComponent.LayerTypeId);
                buildLayerComponent.SetLayerNumber(anotherLayer);
            }

            var anotherLayerEntities = myGameObjects[anotherLayer];
            for (var i = 0; i < anotherLayerEntities.Count; i++)
            {
                var buildLayerComponent = anotherLayerEntities[i].get<LayerComponent>(LayerComponent.LayerTypeId);
                buildLayerComponent.SetLayerNumber(layer);
            }

            myGameObjects[layer] = anotherLayerEntities;
            myGameObjects[anotherLayer] = currentLayerEntities;
            myMovingEntities = false;
        }

        /// <summary>
        /// Runs as a core-director action scheduled by onLoaded. It builds the graph, registers
        /// name cleanup, blocks spots, places up parts, builds tasks and weather hooks from
        /// triggers, hooks entity clicks, and updates every animator once.
        /// </summary>
        private void initAfterLoading()
        {
            buildGraph();
            
            // Every entity with a CustomFeaturesComponent is collected, but only those whose
            // features report isSpotBlocker block spots below.
            Collection<SystemContext> blockers = ErrorLog.myEntityControl.getControlledEntities(
                ErrorLog.myEntityControl.require(new Type[] { typeof(CustomFeaturesComponent) }).build());

            ErrorLog.myEntityControl.createEntityFindListener(
                ErrorLog.myEntityControl.requireAny(new Type[] { typeof(Named) }).build(), new NamedObjects()
            );

            //block spots
            for (int i = 0; i < blockers.size(); i++)
            {
                Entity blockerEntity = (Entity)blockers.get(i).getOwner();
                var featuresComponent = blockerEntity.get<CustomFeaturesComponent>(CustomFeaturesComponent.type);
                if (featuresComponent.features != null && featuresComponent.features.isSpotBlocker())
                {
                    blockSpotsForEntity(blockerEntity);
                }
            }

            // Done after spot blocking and before tasks and listeners are built; it positions the
            // up parts of every graphic entity that has a layer.
            updateUpPositions();

            // Tasks are rebuilt from scratch, so they come only from the current triggers.
            myTasks.Clear();
            var triggers = getTriggers();
            if (triggers != null)
            {
                for (var i = 0; i < triggers.Count; i++)
                {
                    // Trigger actions have the form prefix.name. For example, levelTask.build
                    // creates a task named build, and weather.stop stops the weather when a
                    // TriggerEvent with that action arrives and its condition checks true. Actions
                    // that do not split into exactly two parts are skipped.
                    var objectTypeAndActionArray = triggers[i].getAction().Split('.');
                    if (objectTypeAndActionArray.Length == 2)
                    {
                        if (objectTypeAndActionArray[0] == "levelTask")
                        {
                            var task = new Task();
                            task.init(objectTypeAndActionArray[1], triggers[i]);
                            myTasks.Add(task);
                        }

                        if (objectTypeAndActionArray[0] == "weather")
                        {
                            // Copied into a local because the for-loop variable i is shared across
                            // iterations, so a lambda that read triggers[i] would see its final
                            // value.
                            Trigger trigger = triggers[i];

                            if (objectTypeAndActionArray[1] == "stop")
                            {
                                listenEvents<TriggerEvent>(evt =>
                                {
                                    if (evt.TRIGGER_ACTION == trigger.getAction() && evt.TRIGGER_CONDITION.check())
                                    {
                                        stopWeather();
                                    }
                                });
                            }
                            else if (objectTypeAndActionArray[1] == "stopLightning")
                            {
                                listenEvents<TriggerEvent>(evt =>
                                {
                                    if (evt.TRIGGER_ACTION == trigger.getAction() && evt.TRIGGER_CONDITION.check())
                                    {
                                        stopLightning();
                                    }
                                });
                            }
                        }
                    }
                }
            }

            listenEvents<EntityClickEvent>(evt =>
            {
                // When the clicked entity has a CustomFeaturesComponent with an ActorWorkFeature
                // under str_work, it is queued for work through AddEntityToQueueEvent.
                var work = evt.myEntity.get<CustomFeaturesComponent>(CustomFeaturesComponent.type)?.features.getFeature(SystemStrings.str_work) as ActorWorkFeature;
                if (work != null)
                {
                    ErrorLog.Events.fireEvent(new AddEntityToQueueEvent(evt.myEntity, work));
                }

                // The click tween runs as a logic-director action with delay 0. An existing tween
                // under str_click is stopped and restarted; otherwise an elastic scale tween is
                // made and cached for the next click.
                ErrorLog.myLogicDirector.addAction(0, new Runnable(() =>
                {
                    var clickControllerComponent = evt.myEntity.get<ClickControllerComponent>(ClickControllerComponent.type);
                    if (clickControllerComponent != null)
                    {
                        var tween = clickControllerComponent.getTween(SystemStrings.str_click);
                        if (tween != null)
                        {
                            tween.setPlaying(false);
                        }
                        else
                        {
                            tween = TweenFactory.makeTweenGroupScaleWithElasticity(evt.myEntity, true);
                            clickControllerComponent.setTween(SystemStrings.str_click, tween);
                        }

                        tween.start();
                        TweenUtils.addTween(tween);
                    }
                }), "EntityClickEvent");
            });

            var updaters = ErrorLog.myEntityControl.getControlledEntities(
                ErrorLog.myEntityControl.require(new Type[] { typeof(AnimatorComponent) }).build());
            for (var i = 0; i < updaters.size(); i++)
            {
                updaters.get(i).get<AnimatorComponent>(AnimatorComponent.AnimatorComponentTypeId).update(0f, 1f);
            }
        }

        /// <summary>
        /// Marks the spot nodes nearest to the entity's blocker points as blocked by it, and stores
        /// those nodes in the entity's Blackboard under str_blockedSpot. If blocker points are
        /// present, each one is turned into a spot and snapped to the nearest node. If there are
        /// none, the single node nearest the entity's default blocker spot is used. A null node is
        /// skipped.
        /// </summary>
        public void blockSpotsForEntity(Entity entity)
        {
            var strToDotMap = entity.get<BlockerSpotComponent>(BlockerSpotComponent.type);
            var blockedSpots = new ArrayList<Dot>(8);
            var blockedSpotsNodes = new ArrayList<SpotNode>(8);
            strToDotMap.put(SystemStrings.str_blocker, blockedSpots);

            if (blockedSpots.size() > 0)
            {
                for (var j = 0; j < blockedSpots.size(); j++)
                {
                    var spot = BlockerSpotComponent.getSpotFromBlockerSpots(entity, blockedSpots.get(j), null, false);
                    var spotNode = SpotManager.findNearestSpot(spot);
                    // A node this entity already blocks is left out of blockedSpotsNodes in this
                    // branch. In the single-spot branch below, that node is still added to the
                    // list.
                    if (spotNode != null && !spotNode.getBlockers().Contains(entity))
                    {
                        blockedSpotsNodes.add(spotNode);
                        if (!spotNode.getBlockers().Contains(entity))
                        {
                            spotNode.addBlocker(entity);
                        }
                    }
                }
            }
            else
            {
                var spotNode = SpotManager.findNearestSpot(BlockerSpotComponent.getSpotFromBlockerSpots(entity, null));
                if(spotNode != null)
                {
                    blockedSpotsNodes.add(spotNode);
                    if(!spotNode.getBlockers().Contains(entity))
                    {
                        spotNode.addBlocker(entity);
                    }
                }
            }

            // If no node is found, an empty list is stored, so later readers of str_blockedSpot
            // get a list rather than nothing.
            entity.get<Blackboard>(Blackboard.BlackboardTypeId).Variables.put(SystemStrings.str_blockedSpot, blockedSpotsNodes);
        }

        /// <summary>
        /// Pauses the game clock until the first accepted click and schedules initAfterLoading as
        /// the next core-director action. Non-server-authoritative builds also mirror
        /// LayerChangedEvents into the layer lists.
        /// </summary>
        public override void onLoaded()
        {
            base.onLoaded();

            // Declared before it is assigned, so the lambda can unregister its own listener.
            IListenerHolder mouseClickEventHolder = null;
            mouseClickEventHolder = listenEvents<MouseClickEvent>(evt =>
            {
                if (!ErrorLog.myUIDispatcher.isWindowAccessibleForEvents(this))
                {
                    return;
                }

                // Clicks on UI are ignored. The top collider's registered owner is walked up its
                // parent windows, and finding any parent window means the click belongs to a
                // window, not the level.
                var collider = ErrorLog.myUIDispatcher.getTopCollision().collider;
                if (collider != null)
                {
                    var ownerObject = ErrorLog.myUIDispatcher.getRegisteredCollider(collider);
                    if (ownerObject != null)
                    {
                        var window = ownerObject.getParentWindow();
                        UIWindowBaseObject topWindow = null;
                        while (window != null)
                        {
                            topWindow = window;
                            window = window.getParentWindow();
                        }
                        
                        if(topWindow != null)
                        {
                            return;
                        }
                    }
                }

                // Only a click while the flag is set and the pause listener is alive unpauses the
                // clock, after a delay of 100 on the core director; the listener unregisters first
                // so this happens once.
                if (myWaitForFirstClick && isPauseListenerAlive())
                {
                    mouseClickEventHolder.unlisten();
                    myWaitForFirstClick = false;

                    ErrorLog.myCoreDirector.addAction(100, () =>
                    {
                        GameClock.setPause(false);
                    }, "unpause");
                }
            });

            // The clock is paused before initAfterLoading is even scheduled, so nothing advances
            // until a click is accepted.
            GameClock.setPause(true);

            ErrorLog.myCoreDirector.addAction(0, initAfterLoading, "initAfterLoading");

            if (!ErrorLog.isServerAuthoritative()) 
            {
                //register to entity layer change event
                listenEvents<LayerChangedEvent>(evt =>
                {
                    if (myMovingEntities)
                    {
                        return;
                    }

                    // -1 means no layer, so that side is skipped. For example, old 2 and new -1
                    // only removes the entity from list 2.
                    if (evt.OldLayer != -1)
                    {
                        myGameObjects[evt.OldLayer].Remove(evt.Owner.getEntity());
                    }

                    if (evt.NewLayer != -1)
                    {
                        myGameObjects[evt.NewLayer].Add(evt.Owner.getEntity());
                    }
                });
            }
        }

        /// <summary>
        /// Entities with either a MeshAnimatorComponent or a Named component get their up parts
        /// placed from their layer number and Y position. Entities without graphics, a layer
        /// component or a game object are skipped.
        /// </summary>
        private void updateUpPositions()
        {
            var collection = ErrorLog.myEntityControl.getControlledEntities(
                ErrorLog.myEntityControl.requireAny(new Type[] { typeof(MeshAnimatorComponent), typeof(Named) }).build());

            for (var i = 0; i < collection.size(); i++)
            {
                Entity entity = (Entity)collection.get(i).getOwner();
                var graphicComponent = entity.get<GraphicComponent>(GraphicComponent.type);
                if (graphicComponent == null)
                {
                    continue;
                }

                var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);
                if (buildLayerComponent != null && graphicComponent.getGameObject() != null)
                {
                    graphicComponent.getGameObject().updateUpPartsPosition(buildLayerComponent.GetLayerNumber(), graphicComponent.myPositionY);
                }
            }
        }

        /// <summary>
        /// Called once for each non-spot record in _unSerializeImpl with that record's layer index;
        /// by default it adds the entity to that layer.
        /// </summary>
        protected virtual void onEntityLoaded(int layer, Entity entity)
        {
            addEntity(layer, entity);
        }

        /// <summary>
        /// Reads layers[].objects[] in order, so each record's layer is its array position. On
        /// non-server-authoritative builds, spot records only register a spot with SpotManager and
        /// create no entity. On server-authoritative builds they go through createEntity like
        /// everything else.
        /// </summary>
        protected override void _unSerializeImpl(JsonSerializer serializer, bool callOnCreate)
        {
            base._unSerializeImpl(serializer, callOnCreate);
            // Spots from any earlier load are cleared before new ones are created.
            SpotManager.clear();

            // Counts persistent named entities across all layers in load order, to spread their z
            // values apart.
            var zOffsetCoeff = 0;

            var layersArray = serializer.getArray("layers");
            if (layersArray != null)
            {
                for (var layerIndex = 0; layerIndex < layersArray.size(); layerIndex++)
                {
                    var objects = layersArray.getItem(layerIndex).getArray("objects");
                    for (var i = 0; i < objects.size(); i++)
                    {
                        JsonSerializer entityJson = objects.getItem(i);

                        bool serverAuthoritative = ErrorLog.isServerAuthoritative();

                        Str type = entityJson.getStr("type");
                        if (!serverAuthoritative && type == SystemStrings.str_spot)
                        {
                            var x = entityJson.getFloat("x", 0);
                            var y = entityJson.getFloat("y", 0);
                            SpotManager.createSpot(entityJson.getInt("t", 0), x ,y, layerIndex, 0.24f);
                        }
                        else
                        {
                            Entity entity = createEntity(entityJson, layerIndex);
                            if (entity.get<Named>(Named.type).isPersistent())
                            {
                                // z = -myZOffset * (layer + 1) - n * 0.0001, where n is the
                                // persistent-entity count so far. For example, if myZOffset were
                                // 1, the third such entity on layer 0 would get -1 - 2 * 0.0001 =
                                // -1.0002.
                                entity.get<GraphicComponent>(GraphicComponent.type).myZCoord =
                                    -GraphicComponent.myZOffset * (layerIndex + 1) - zOffsetCoeff * 0.0001f;
                                zOffsetCoeff++;
                            }
                            onEntityLoaded(layerIndex, entity);
                        }
                    }
                }
            }

            // Binding waits until every layer is loaded. The static queue is then emptied so the
            // next load starts with nothing queued.
            for(var i = 0; i < myEntitiesForBinding.size(); i++)
            {
                ErrorLog.myBindEntityToSpotManager.bindEntity(myEntitiesForBinding.get(i), null, false);
            }
            myEntitiesForBinding.clear();

            addDestroyHandler(new HookHandler(() =>
            {
            }));
        }

        /// <summary>
        /// Index is a position in myTasks, which sortTasks reorders; an out-of-range index throws.
        /// </summary>
        public Task getTask(int index)
        {
            return myTasks[index];
        }

        public int getTaskIndex(Task task)
        {
            // Returns -1 when the task is not in the list.
            return myTasks.IndexOf(task);
        }

        public int getTasksCount()
        {
            return myTasks.Count;
        }

        /// <summary>
        /// Moves complete tasks after incomplete ones by swapping adjacent pairs and restarting
        /// from the front after each swap: i = -1 becomes 0 after the increment. For example,
        /// [done, openA, openB] becomes [openA, done, openB], then [openA, openB, done]. Each group
        /// keeps its relative order.
        /// </summary>
        public void sortTasks()
        {
            if (myTasks.Count > 1)
            {
                for (int i = 0; i < myTasks.Count - 1; i++)
                {
                    var task = myTasks[i];
                    if (task.isComplete() && !myTasks[i + 1].isComplete())
                    {
                        myTasks[i] = myTasks[i + 1];
                        myTasks[i + 1] = task;
                        i = -1;
                    }
                }
            }
        }

        public void startTasksListening()
        {
            // The holder is kept so stopTasksListening can unregister this listener.
            myTriggerEventListenerHolder = listenEvents<TriggerEvent>(evt =>
            {
                var objectTypeAndActionArray = evt.TRIGGER_ACTION.Split('.');
                if (objectTypeAndActionArray.Length == 2)
                {
                    if (objectTypeAndActionArray[0] == "levelTask" && myTasks.Count > 0)
                    {
                        for (int i = 0; i < myTasks.Count; i++)
                        {
                            if(myTasks[i].isComplete() == false)
                            {
                                break;
                            }
                        }
                    }
                }
            });
        }

        public void stopTasksListening()
        {
            // Does nothing when no listener is held; clearing the field lets a later start/stop
            // pair work again.
            if (myTriggerEventListenerHolder != null)
            {
                myTriggerEventListenerHolder.unlisten();
                myTriggerEventListenerHolder = null;
            }
        }

        /// <summary>
        /// Writes every layer, empty ones included, so array positions match layer indices when
        /// _unSerializeImpl reads them back.
        /// </summary>
        public override void serialize(JsonSerializer serializer)
        {
            base.serialize(serializer);

            var layers = serializer.addArray("layers");
            for (var i = 0; i < myGameObjects.Length; i++)
            {
                var layer = layers.addItem();
                var layerEntities = myGameObjects[i];
                var objects = layer.addArray("objects");
                for (int j = 0; j < layerEntities.Count; j++)
                {
                    var entityJson = objects.addItem();
                    var entity = layerEntities[j];
                    // Each entity's LayerComponent is set to the index of the list it is in before
                    // it is written, so the saved layer number agrees with its position.
                    entity.get<LayerComponent>(LayerComponent.LayerTypeId).SetLayerNumber(i);

                    EntityUtils.serialize(entity, entityJson);
                }
            }
        }

        protected override void onCreated()
        {
            // Registers for updates before the base class's creation step runs.
            registerForUpdates();
            base.onCreated();
        }

        /// <summary>
        /// Maps a global level number to its number within the main game, counting main-game levels
        /// from 1. For example, with 3 tutorial levels and 20 main levels, 5 gives 2 and 23 gives
        /// 20, while 2 and 24 are returned unchanged.
        /// </summary>
        public static int getLevelTitle(int levelNum)
        {
            if (levelNum > GameModeRules.getTutorialLevelsCount()
                && levelNum <= GameModeRules.getTutorialLevelsCount() + GameModeRules.getMainGameLevelsCount())
            {
                levelNum = levelNum - GameModeRules.getTutorialLevelsCount();
                return levelNum;
            }
            return levelNum;
        }
        
        public static List<Str> getSpotTypeNames()
        {
            // Returns the shared static list itself, so changes by a caller affect every later
            // caller.
            return spotTypeNamesList;
        }

        /// <summary>
        /// Builds a full entity around an animator loaded from resources: graphic, updater, name,
        /// layer, blocker spots, persistence, sequence, size from config, tiling and hover hooks.
        /// Without a serializer the defaults are layer -1, camera 6, fps 0 and no tiling, with
        /// collider alpha and runtime enabling left on.
        /// </summary>
        public static Entity createEntityForAnimator(Str meshAnimatorObjectName, Str sequenceName = null, JsonSerializer serializer = null, SequenceSwitchType sequenceSwitchType = SequenceSwitchType.Normal)
        {
            var meshAnimatorObject = AnimatorRegistry.createFromResource(meshAnimatorObjectName, true, false, false);
            Entity entity = EntityUtils.createEntityWithCommonComponents(meshAnimatorObject.getEntity());

            //deserialize properties
            var entityName = Str.Empty;
            var cameraIndex = 6;
            var fps = 0;
            var layerNumber = -1;

            var useAlphaWithCollider = true;
            var enableAtRuntime = true;
            var isAnimationStopped = false;
            var useTiling = false;
            var tilingScaleX = 0f;
            var tilingScaleY = 0f;

            if (serializer != null)
            {
                entityName = serializer.getStr("name.locale");
                layerNumber = serializer.getInt("layerNumber", -1);
                fps = serializer.getInt("fps", 0);
                // With a serializer present, a missing camera value becomes 0, not the 6 used when
                // there is no serializer.
                cameraIndex = serializer.getInt("camera", 0);

                useAlphaWithCollider = serializer.getBool("useAlphaWithCollider", true);
                enableAtRuntime = serializer.getBool("enableAtRuntime", true);
                isAnimationStopped = serializer.getBool("stopAnimation");
                useTiling = serializer.getBool("useTiling");
                // The tiling scales default to 1 when read and 0 otherwise; they are only used
                // when useTiling is true.
                tilingScaleX = serializer.getFloat("tilingScaleX", 1);
                tilingScaleY = serializer.getFloat("tilingScaleY", 1);
            }

            var graphicComponent = entity.get<GraphicComponent>(GraphicComponent.type);
            graphicComponent.setGameObject(meshAnimatorObject);
            graphicComponent.myUpdatePosition = true;

            var updaterComponent = entity.get<UpdaterComponent>(UpdaterComponent.type);
            updaterComponent.needUpdate = true;

            //------------
            var namedEntityComponent = entity.get<Named>(Named.type);
            namedEntityComponent.setName(meshAnimatorObjectName);
            // The name is the resource name used for the config lookup below; the alias is the
            // locale name, which is Str.Empty without a serializer.
            namedEntityComponent.setAlias(entityName);

            var buildLayerComponent = entity.get<LayerComponent>(LayerComponent.LayerTypeId);
            buildLayerComponent.Owner = meshAnimatorObject;
            buildLayerComponent.SetLayerNumber(layerNumber);

            var blockerSpotComponent = entity.attach<BlockerSpotComponent>(ErrorLog.myEntityControl.get<BlockerSpotComponent>());
            blockerSpotComponent.init();
            blockerSpotComponent.setNamedName(namedEntityComponent.get());

            var traceable = entity.get<Traceable>(Traceable.type);
            traceable.persistence = true;

            meshAnimatorObject._sys_transform.position = new Vector3(0, 0, 0.001f);

            var meshAnimatorComponent = entity.get<MeshAnimatorComponent>(MeshAnimatorComponent.type);
            if(meshAnimatorComponent != null)
            {
                if(!Str.isNullOrEmpty(sequenceName))
                {
                    // A sequence name the animator does not have falls back to the default
                    // sequence instead of failing.
                    try
                    {
                        meshAnimatorComponent.getMeshAnimator().setSequence(sequenceName, sequenceSwitchType);
                    }
                    catch (SequenceNotFoundException)
                    {
                        meshAnimatorComponent.getMeshAnimator().setSequence(meshAnimatorComponent.getMeshAnimator().getDefaultSequence(), sequenceSwitchType);
                    }
                }
                else
                {
                    meshAnimatorComponent.getMeshAnimator().setSequence(meshAnimatorComponent.getMeshAnimator().getDefaultSequence(), sequenceSwitchType);
                }
                meshAnimatorComponent.getMeshAnimator().setCameraIndex(cameraIndex);
                // fps 0 or less leaves the sequence's own rate unchanged.
                if (fps > 0)
                {
                    meshAnimatorComponent.getMeshAnimator().setCurrentSequenceFPS(fps);
                }
            }

            if (meshAnimatorObject.rendererHolder != null)
            {
                meshAnimatorObject.rendererHolder.useAlphaWithCollider = useAlphaWithCollider;
            }

            var animatorComponent = entity.get<AnimatorComponent>(AnimatorComponent.AnimatorComponentTypeId);
            if (animatorComponent != null)
            {
                animatorComponent.SetEnabledAtRuntime(enableAtRuntime);
                // Server-authoritative builds enable the animator object regardless of
                // enableAtRuntime; the flag itself is still stored on the component.
                meshAnimatorObject.setEnabled(ErrorLog.isServerAuthoritative() ? true : enableAtRuntime);

                animatorComponent.SetStopAnimationOnExit(isAnimationStopped);
                // A stopped animation is stopped now and also on exit; otherwise the animator is
                // marked idle.
                if(isAnimationStopped)
                {
                    animatorComponent.StopAnimation(null, SequenceSwitchType.Normal);
                }
                else
                {
                    animatorComponent.MarkIdle();
                }
            }

            var cfg = GraphicComponent.getConfig(meshAnimatorObjectName);
            // Width, height, nine-slice grid and anchor come from the config stored under the
            // resource name, and the scale is recomputed from them.
            graphicComponent.setWidth(cfg.myWidth); graphicComponent.setHeight(cfg.myHeight);

            graphicComponent.setScale9Grid(cfg.myScale9GridRect);
            graphicComponent.setAnchor(cfg.myAnchor);
            graphicComponent.updateScale();

            if (useTiling)
            {
                meshAnimatorObject.rendererHolder.tiling(tilingScaleX, tilingScaleY);
                meshAnimatorObject.rendererHolder.updateShader();
            }

            // Hover enter and leave record this entity in static fields of
            // MeshAnimatorManagerComponent.
            meshAnimatorObject.addOnHoverEnterDelegate(() =>
            {
                MeshAnimatorManagerComponent.ourHoveredEntity = entity;
            });

            meshAnimatorObject.addOnHoverLeaveDelegate(() =>
            {
                MeshAnimatorManagerComponent.ourUnhoveredEntity = entity;
            });

            EntityHelper.setupButtonPlugin(entity);

            return entity;
        }

        /// <summary>
        /// Handles the mesh, spline and spine animator types and spots; any other type returns
        /// null. Each created entity then gets its saved components and a position read with
        /// getFloatRounded2. On non-server-authoritative builds, non-decor entities are also queued
        /// in myEntitiesForBinding.
        /// </summary>
        public static Entity createEntity(JsonSerializer entityJson, int layer)
        {
            var type = entityJson.getStr("type");
            Entity entity = null;
            if (type == SystemStrings.str_meshAnimator || type == SystemStrings.str_splineAnimator || type == SystemStrings.str_spineAnimator)
            {
                // Force is passed both for the initial sequence and stored on the component for
                // later switches.
                entity = createEntityForAnimator(entityJson.getStr("name"), entityJson.getStr("sequenceName"), entityJson, SequenceSwitchType.Force);

                var meshAnimatorComponent = entity.get<MeshAnimatorComponent>(MeshAnimatorComponent.type);
                if(meshAnimatorComponent != null)
                {
                    meshAnimatorComponent.mySequenceSwitchType = SequenceSwitchType.Force;
                }

            }
            else if (type == SystemStrings.str_spot)
            {
                var x = entityJson.getFloat("x", 0);
                var y = entityJson.getFloat("y", 0);
                entity = SpotManager.createEntityForSpot(entityJson.getInt("t", 0), x, y, layer, 0.24f);
                var graphicComponent = entity.get<GraphicComponent>(GraphicComponent.type);
                graphicComponent.myPositionX = x;
                graphicComponent.myPositionY = y;
                // The spot's z is computed from its layer and this y; the x and y set here are
                // overwritten below, but z is not recomputed.
                graphicComponent.myZCoord = GraphicComponent.zCoordFromLayerAndY(layer, y);
            }

            if (entity != null)
            {
                EntityUtils.unSerialize(entity, entityJson);

                var graphicComponent = entity.get<GraphicComponent>(GraphicComponent.type);
                // This replaces any position set above with the value getFloatRounded2 returns for
                // x and y.
                graphicComponent.myPositionX = entityJson.getFloatRounded2("x");
                graphicComponent.myPositionY = entityJson.getFloatRounded2("y");

                if(!ErrorLog.isServerAuthoritative() &&
                   !entityJson.getBool("isDecor"))
                {
                    myEntitiesForBinding.add(entity);
                }
            }

            return entity;
        }

        /// <summary>
        /// The virtual default has nothing to upgrade and returns false.
        /// </summary>
        public virtual bool upgradeAllBuildings()
        {
            return false;
        }

        /// <summary>
        /// Applies a production-speed coefficient to every entity carrying the label and keeps
        /// applying it to entities that get the label later. A coeff other than 1 plays a bounce
        /// tween, rescales the remaining timer time, and creates or re-enables the label's
        /// AddLabelActionEvent listener. A coeff of 1 destroys the bounce tween and unregisters and
        /// drops the listener.
        /// </summary>
        protected void applyProductionSpeedBooster(float coeff, Str label)
        {
            var featuresUnderBoost = myFeaturesUnderBoostProductionSpeed.get(label);
            if (featuresUnderBoost == null)
            {
                featuresUnderBoost = new List<FeatureBase>();
                myFeaturesUnderBoostProductionSpeed.put(label, featuresUnderBoost);
            }

            var entitiesWithLabel = EntityHelper.getEntitiesWithLabel(label);
            for (var i = entitiesWithLabel.Count - 1; i >= 0; i--)
            {
                addBounceScaleEffect(entitiesWithLabel[i], coeff, label);
                applyProductionSpeedEffect(entitiesWithLabel[i], coeff, label, featuresUnderBoost);
            }

            if(!coeff.equal(1f))
            {
                // An existing listener is reused through listen(); it keeps the coeff and feature
                // list captured when it was created.
                var addLabelListener = myAddLabelListeners.get(label);
                if (addLabelListener == null)
                {
                    addLabelListener = ErrorLog.myEventDispatcher.registerListener<AddLabelActionEvent>(evt =>
                    {
                        if(evt.label == label)
                        {
                            addBounceScaleEffect(evt.entity, coeff, label);
                            applyProductionSpeedEffect(evt.entity, coeff, label, featuresUnderBoost);
                            //It needs because we need set tiemrCoeff value and store it in list with underBoost features
                            for (var i = 0; i < featuresUnderBoost.Count; i++)
                            {
                                featuresUnderBoost[i].timerCoeff = coeff;
                            }
                        }
                    });

                    myAddLabelListeners.put(label, addLabelListener);
                }
                else
                {
                    addLabelListener.listen();
                }
            }
            else
            {
                var addLabelListener = myAddLabelListeners.get(label);
                if (addLabelListener != null)
                {
                    addLabelListener.unlisten();
                    myAddLabelListeners.Remove(label);
                }
            }

            // Runs after updateCoeffForRemainingTime, which reads the old timerCoeff, so the
            // remaining-time ratio is taken against the previous boost before the new value is
            // stored.
            for (var i = 0; i < featuresUnderBoost.Count; i++)
            {
                featuresUnderBoost[i].timerCoeff = coeff;
            }
        }

        /// <summary>
        /// Only the str_itemProduction and str_autoproduction features are affected. Each is
        /// rescaled and recorded once in featuresUnderBoost.
        /// </summary>
        private void applyProductionSpeedEffect(Entity entity, float coeff, Str label, List<FeatureBase> featuresUnderBoost)
        {
            var featuresComponent = entity.get<CustomFeaturesComponent>(CustomFeaturesComponent.type);
            if (featuresComponent != null)
            {
                var feature = featuresComponent.features.getFeature(SystemStrings.str_itemProduction);
                if (feature != null)
                {
                    updateCoeffForRemainingTime(coeff, entity, feature);

                    if (!featuresUnderBoost.Contains(feature))
                    {
                        featuresUnderBoost.Add(feature);
                    }
                }

                feature = featuresComponent.features.getFeature(SystemStrings.str_autoproduction);
                if (feature != null)
                {
                    updateCoeffForRemainingTime(coeff, entity, feature);

                    if (!featuresUnderBoost.Contains(feature))
                    {
                        featuresUnderBoost.Add(feature);
                    }
                }
            }
        }

        /// <summary>
        /// The bounce tween is cached per label on the ClickControllerComponent, so different
        /// boosts do not share a tween; a coeff of 1 destroys the label's tween.
        /// </summary>
        private void addBounceScaleEffect(Entity entity, float coeff, Str label)
        {
            if(!coeff.equal(1f))
            {
                var clickControllerComponent = entity.get<ClickControllerComponent>(ClickControllerComponent.type);
                if (clickControllerComponent != null)
                {
                    var tween = clickControllerComponent.getTween(label);
                    if (tween != null)
                    {
                        tween.setPlaying(false);
                    }
                    else
                    {
                        tween = TweenFactory.makeEntityTweenGroupScaleWithElasticity(entity, true);
                        clickControllerComponent.setTween(label, tween);
                    }

                    tween.start();
                    TweenUtils.addTween(tween);
                }
            }
            else
            {
                var clickControllerComponent = entity.get<ClickControllerComponent>(ClickControllerComponent.type);
                if (clickControllerComponent != null)
                {
                    clickControllerComponent.destroyTween(label);
                }
            }
        }

        /// <summary>
        /// Passes old / new coefficient to the feature's running timer tween. For example,
        /// timerCoeff 1 and a boost of 2 pass 0.5, and returning to 1 later (timerCoeff 2, coeff 1)
        /// passes 2. Entities without a Blackboard or a running timer tween are left alone.
        /// </summary>
        private static void updateCoeffForRemainingTime(float coeff, Entity entity, FeatureBase feature)
        {
            var blackboard = entity.get<Blackboard>(Blackboard.BlackboardTypeId);
            if (blackboard != null)
            {
                var timerTween = FeatureBase.getTimerTweenForFeature(blackboard, feature.id);
                if (timerTween != null)
                {
                    timerTween.setCoeffForRemainingTime(feature.timerCoeff / coeff);                    
                }
            }
        }

        /// <summary>
        /// Hides the shared selector: drops its tween, removes it from the game, stops its updates
        /// and animation, and deactivates it. The object is kept for reuse by addSpecialSelector,
        /// and missing components are logged rather than failing.
        /// </summary>
        protected void removeSpecialSelector()
        {
            TweenUtils.removeTween(mySpecialSelectorTween);
            if(mySpecialSelector != null)
            {
                ErrorLog.removeGameObject(mySpecialSelector);
                var updaterComponent = mySpecialSelector.getEntity().get<UpdaterComponent>(UpdaterComponent.type);
                if (updaterComponent != null)
                {
                    updaterComponent.needUpdate = false;
                }
                else
                {
                    ErrorLog.getLog(CoreLogType.CORE)?.log("red", "Missing UpdaterComponent for SpecialSelector");
                }
                var animatorComponent = mySpecialSelector.getEntity().get<AnimatorComponent>(AnimatorComponent.AnimatorComponentTypeId);
                if(animatorComponent != null)
                {
                    animatorComponent.SetEnabled(false);
                }
                else
                {
                    ErrorLog.getLog(CoreLogType.CORE)?.log("red", "Missing DeltaTimeUpdaterComponent for SpecialSelector");
                }
                mySpecialSelector.setActive(false);
            }
        }

        /// <summary>
        /// After a delay of 500 on the logic director, places the selector on myWorkerBase and
        /// plays a sequence: fade in over 1, wait 2, fade out over 1. The sequence is built once
        /// and reused, and when it finishes the selector is removed again. Nothing happens while
        /// myWorkerBase is null.
        /// </summary>
        protected void addSpecialSelectorToWorkerBase()
        {
            if (myWorkerBase != null)
            {
                ErrorLog.myLogicDirector.addAction(500, () =>
                {
                    addSpecialSelector(myWorkerBase);
                    if (mySpecialSelectorTween == null)
                    {
                        mySpecialSelectorTween = new SequentialTween(new ITween[]{
                        TweenFactory.makePlayLoopTweenFromTo(mySpecialSelector.rendererHolder, true, 0f, 1f, 1f, PribeRex.easeInQuadratic),
                        new DelayTween(2),
                        TweenFactory.makePlayLoopTweenFromTo(mySpecialSelector.rendererHolder, true, 1f, 0f, 1f, PribeRex.easeOutQuadratic)
                    }, true);
                        mySpecialSelectorTween.setFinishListener(new Callback(() =>
                        {
                            removeSpecialSelector();
                        }));
                    }
                    mySpecialSelectorTween.start();
                    TweenUtils.addTween(mySpecialSelectorTween);
                }, "workbase blinking");
            }
        }

        /// <summary>
        /// Creates the selector on first use and attaches a destroy handler that destroys its
        /// tween. The selector is then placed at the target's position with z raised by 0.1 and
        /// shown at alpha 1 with updates and animation enabled. Any tween still registered is
        /// removed first so a restart begins cleanly.
        /// </summary>
        private void addSpecialSelector(SystemContext targetEntity)
        {
            TweenUtils.removeTween(mySpecialSelectorTween);
            if(mySpecialSelector == null)
            {
                mySpecialSelector = AnimatorRegistry.createFromResource(SystemStrings.str_effectsphere1rotate) as MeshAnimator;
                mySpecialSelector.setSequence(SystemStrings.str_idle0, SequenceSwitchType.Normal);
                mySpecialSelector.transform.localScale = new Vector3(1.1f, 0.55f, 1);
                mySpecialSelector.addDestroyHandler(new HookHandler(() =>
                {
                    if(mySpecialSelectorTween != null)
                    {
                        mySpecialSelectorTween.destroy(false);
                    }
                }));
            }
            var animatorComponent = mySpecialSelector.getEntity().get<AnimatorComponent>(AnimatorComponent.AnimatorComponentTypeId);
            animatorComponent.MarkIdle();
            GridgroundLayer.addChild(mySpecialSelector, new Vector3(0, 0, 0), false);
            GraphicComponent graphicComponent = targetEntity.get<GraphicComponent>(GraphicComponent.type);
            mySpecialSelector.transform.localPosition = new Vector3(graphicComponent.myPositionX, graphicComponent.myPositionY, graphicComponent.myZCoord + 0.1f);
            mySpecialSelector.rendererHolder.setAlpha(1);
            mySpecialSelector.rendererHolder.updateShader();
            mySpecialSelector.setActive(true);
            mySpecialSelector.getEntity().get<UpdaterComponent>(UpdaterComponent.type).needUpdate = true;
            animatorComponent.SetEnabled(true);
        }
    }

    public class LevelPreLoadEvent : AbstractEvent
    {
        public LevelPreLoadEvent()
        {
        }
    }

    /// <summary>
    /// Carries the level object that finished loading.
    /// </summary>
    public class LevelLoadedEvent : AbstractEvent
    {
        public readonly LevelObject levelObject;

        public LevelLoadedEvent(LevelObject levelObject)
        {
            this.levelObject = levelObject;
        }
    }

    /// <summary>
    /// Carries the level and whether it became active or inactive.
    /// </summary>
    public class LevelSetActiveEvent : AbstractEvent
    {
        public LevelObject levelObject;
        public bool isActive;

        public LevelSetActiveEvent(LevelObject levelObject, bool isActive)
        {
            this.levelObject = levelObject;
            this.isActive = isActive;
        }
    }

    public class LevelUnLoadedEvent : AbstractEvent
    {
        public LevelUnLoadedEvent()
        {
        }
    }
}
