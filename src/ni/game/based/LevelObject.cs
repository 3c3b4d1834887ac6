/*
 * Replaces the one current level with a new one and tears it down again. loadLevel unloads the old
 * level and adds a component of the requested type. It creates it, reads the "units" array from
 * the level's json file, then runs onLoaded, which places those workers under GridgroundLayer and
 * adds weather and lightning objects from the data model. After that it opens the level window and
 * fires the loaded and active events. unloadLevel reverses this: it fires the inactive event,
 * destroys every live entity and the level, clears the static reference, then fires the unloaded
 * event.
 */
using System;
using BehaviorTree.Composites;
using Game.Units;
using ni.events;
using ni.game.logic;
using ni.game.units;
using ni.serialization;
using ni.ui;
using ni.utils.str;
using System.Collections.Generic;
using taltedex;
using taltedex.ui;
using TweenEditor;
using UnityEngine;

namespace ni.game.based
{
    // a level: its ground layer with the objects, its weather, the units of its file, and its window; one level is loaded
    // at a time
    public class LevelObject : BaseObject
    {
        /// <summary>
        /// Level files are found here by number, so level 3 is read with folder "Data/Levels" and
        /// name "3".
        /// </summary>
        private static readonly Str levelsFolder = Str.create("Data/Levels");

        /// <summary>
        /// Null before the first load and after unloadLevel; getLevelObject and
        /// isPauseListenerAlive both read it.
        /// </summary>
        protected static LevelObject myLevelObject;

        protected int myLevelNum;

        /// <summary>
        /// The "units" array is kept as read, so serialize can write it back; null means no units,
        /// which onLoaded and serialize both allow.
        /// </summary>
        private JsonSerializer.Array myUnits;
        private BaseObject myWeather;
        private BaseObject myLightning;

        public BaseObject GridgroundLayer { get; private set; }

        public static LevelObject getLevelObject() => myLevelObject;

        public int getLevelNum() => myLevelNum;

        // the loader: the level of the given type from Data/Levels/<levelNum>, in place of the current one
        public static LevelObject loadLevel(int levelNum, Type levelType)
        {
            // Unloading first means the old level's inactive and unloaded events fire before this
            // level's pre-load event.
            unloadLevel();
            ErrorLog.Events.fireEvent(new LevelPreLoadEvent());
            // levelType must be LevelObject or a subclass of it, or this line fails.
            var level = (LevelObject)new GameObject("Level " + levelNum).AddComponent(levelType);
            level.myLevelNum = levelNum;
            // Set before create and unSerialize, so the new level is already the current one while
            // it builds.
            myLevelObject = level;
            // Runs before the file is read and before onLoaded, which adds workers to
            // GridgroundLayer.
            level.create();
            // The base _unSerializeImpl reads only "units" and ignores callOnCreate.
            level.unSerialize(JsonSerializer.createFromTextFile(levelsFolder, levelNum.ToString(), false), false);
            EELevelObject.myWaitForFirstClick = true;
            level.onLoaded();
            var ui = ErrorLog.windowMgr.openWindow<OlympicVillageUIWindow>(TaltedexStrings.str_OlympicVillageUIPath, WindowType.System, null, false);
            ui.initialize();
            // Destroying the level also destroys its window, so unloadLevel needs no separate
            // window cleanup.
            level.addDestroyHandler(() => ui.destroy());
            ErrorLog.Events.fireEvent(new LevelLoadedEvent(level));
            // The active event follows the loaded one; unloadLevel fires the inactive event first
            // when it tears down.
            ErrorLog.Events.fireEvent(new LevelSetActiveEvent(level, true));
            return level;
        }

        // the current level goes with its entities
        public static void unloadLevel()
        {
            // With no level loaded, nothing is destroyed and no events fire.
            if (myLevelObject == null)
            {
                return;
            }
            ErrorLog.Events.fireEvent(new LevelSetActiveEvent(myLevelObject, false));
            // The loop walks a copy, so it stays valid even if destroying an entity removes it
            // from the live collection.
            foreach (var entity in Game.Work.Entity.live.ToArray())
            {
                entity.destroy();
            }
            myLevelObject.destroy();
            // Once this is cleared, isPauseListenerAlive on the old level returns false.
            myLevelObject = null;
            ErrorLog.Events.fireEvent(new LevelUnLoadedEvent());
        }

        public void unSerialize(JsonSerializer serializer, bool callOnCreate)
        {
            _unSerializeImpl(serializer, callOnCreate);
        }

        /// <summary>
        /// Subclasses that read more fields should still call this so the units are kept.
        /// </summary>
        protected virtual void _unSerializeImpl(JsonSerializer serializer, bool callOnCreate)
        {
            myUnits = serializer.getArray("units");
        }

        public virtual void serialize(JsonSerializer serializer)
        {
            // A level whose file had no "units" writes none back.
            if (myUnits != null)
            {
                serializer.add("units", myUnits);
            }
        }

        protected override void onCreated()
        {
            GridgroundLayer = createObject<BaseObject>(this, true);
            GridgroundLayer.name = "Gridground Layer";
        }

        // the units of the file stand at their bases, and the weather of the level's data starts
        public virtual void onLoaded()
        {
            // Each item gives "base" as a named object, "name" (default "worker"), "role", and
            // optional "animator", "dot" and "speed" (default 0).
            for (var i = 0; myUnits != null && i < myUnits.size(); i++)
            {
                var unit = myUnits.getItem(i);
                var workerBase = Named.getNamedObject(unit.getStr("base"));
                var worker = UnitsManager.createWorker(unit.getString("name", "worker"), unit.getStr("role"), unit.getString("animator", null),
                    workerBase, unit.getString("dot", null), unit.getFloat("speed", 0f));
                if (this is EELevelObject level)
                {
                    // With several units, the last unit's base is the one an EELevelObject keeps.
                    level.myWorkerBase = workerBase;
                }
                GridgroundLayer.addChild(worker.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId).GetOwner(), Vector3.zero, true);
            }

            var data = TaltedexBootManager.getDataModel().getLevelData(myLevelNum);
            // An empty Weather adds no object; "Rain" would add one named "Weather Rain", a child
            // of the level that goes with it.
            if (!string.IsNullOrEmpty(data.Weather))
            {
                myWeather = createObject<BaseObject>(this, true);
                myWeather.name = "Weather " + data.Weather;
            }
            if (data.IsLightning)
            {
                myLightning = createObject<BaseObject>(this, true);
                myLightning.name = "Lightning";
            }
        }

        /// <summary>
        /// The triggers are fetched from the data model anew on each call.
        /// </summary>
        public List<Trigger> getTriggers() => TaltedexBootManager.getDataModel().getLevelTriggers(myLevelNum);

        public void stopWeather()
        {
            if (myWeather != null)
            {
                myWeather.destroy();
            }
        }

        public void stopLightning()
        {
            if (myLightning != null)
            {
                myLightning.destroy();
            }
        }

        // the level's first-click pause holds while it is the loaded level
        public bool isPauseListenerAlive() => myLevelObject == this;
    }
}
