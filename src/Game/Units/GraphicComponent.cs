/*
 * Describes an entity's graphic: its animator object, size, nine-slice grid, anchor and grid
 * position. getConfig reads a named graphic's width and height from the Animators folder once and
 * serves later calls from a static cache, and updateScale pushes the stored size onto the object's
 * transform.
 */
using Affect;
using ni.animation.mesh;
using ni.serialization;
using ni.utils.str;
using UnityEngine;

namespace Game.Units
{
    // where the entity's graphic stands on the level, and its size
    public class GraphicComponent : D.ComponentBase
    {
        /// <summary>
        /// Shared by every instance, so changing it shifts every z computed after the change.
        /// </summary>
        public static float myZOffset = 0.01f;

        private static readonly Str animatorsFolder = Str.create("Animators");
        private static readonly ValueMap<Str, Config> ourConfigs = new ValueMap<Str, Config>();

        private MeshAnimator myGameObject;
        private float myWidth = 1f;
        private float myHeight = 1f;
        private Rect myScale9Grid;
        private Vector2 myAnchor;
        public float myPositionX;
        public float myPositionY;
        public float myZCoord;
        public bool myUpdatePosition;

        public class Config
        {
            public float myWidth;
            public float myHeight;
            public Rect myScale9GridRect;
            public Vector2 myAnchor = new Vector2(0.5f, 0.5f);
        }

        // the size of a graphic, from its animator's data
        public static Config getConfig(Str name)
        {
            // A cached name is never read again, so edits to its file after the first call are not
            // seen.
            var config = ourConfigs.get(name);
            if (config == null)
            {
                var data = JsonSerializer.createFromTextFile(animatorsFolder, name.String, false);
                // A missing width or height defaults to 1; the grid and anchor are not read, so
                // the anchor stays (0.5, 0.5).
                config = new Config { myWidth = data.getFloat("width", 1f), myHeight = data.getFloat("height", 1f) };
                ourConfigs.put(name, config);
            }
            return config;
        }

        // deeper layers and higher objects stand behind
        public static float zCoordFromLayerAndY(int layer, float y)
        {
            // Layers sit 0.01 apart and each unit of y adds 0.001, so 10 units of y equal one
            // layer: layer 0 at y 0 gives -0.01, and layer 2 at y 5 gives -0.03 + 0.005 = -0.025.
            return -myZOffset * (layer + 1) + y * 0.001f;
        }

        public MeshAnimator getGameObject() => myGameObject;

        public void setGameObject(MeshAnimator gameObject)
        {
            myGameObject = gameObject;
        }

        public Vector3 getGridPosition() => new Vector3(myPositionX, myPositionY, myZCoord);

        public void setWidth(float width)
        {
            myWidth = width;
        }

        public void setHeight(float height)
        {
            myHeight = height;
        }

        public void setScale9Grid(Rect grid)
        {
            myScale9Grid = grid;
        }

        public void setAnchor(Vector2 anchor)
        {
            myAnchor = anchor;
        }

        public void updateScale()
        {
            // Needs a game object set first; the depth scale stays 1.
            myGameObject.transform.localScale = new Vector3(myWidth, myHeight, 1f);
        }

        public override void Reset()
        {
            // Width, height, grid and anchor are kept, so a reused component carries them over.
            myGameObject = null;
            myPositionX = myPositionY = myZCoord = 0f;
            myUpdatePosition = false;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(GraphicComponent)).GetId();
    }
}
