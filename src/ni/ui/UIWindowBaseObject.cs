using System;
using System.Collections.Generic;
using System.Linq;
using ni.game.based;
using ni.serialization;
using ni.utils.str;
using UnityEngine;

namespace ni.ui
{
    // a part of a window; the window is the nearest UIWindowBaseObject among its parents
    public class UIWindowBaseObject : BaseObject
    {
        private static readonly Dictionary<string, Type> myTypes = new Dictionary<string, Type>();

        public UIWindowBaseObject getParentWindow()
        {
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                var window = parent.GetComponent<UIWindowBaseObject>();
                if (window != null)
                {
                    return window;
                }
            }
            return null;
        }

        // the layout of Resources/<path>
        public void loadFromFile(Str path)
        {
            unSerialize(JsonSerializer.createFromTextFile(null, path.String, false));
        }

        // a layout: the collider's "radius", and the "children", each of its "type" and "name" at its "x", "y", "z"
        // from this object, with its own layout
        public virtual void unSerialize(JsonSerializer data)
        {
            var radius = data.getFloat("radius", 0f);
            if (radius > 0f)
            {
                gameObject.AddComponent<SphereCollider>().radius = radius;
            }
            var children = data.getArray("children");
            for (var i = 0; children != null && i < children.size(); i++)
            {
                var item = children.getItem(i);
                var child = (UIWindowBaseObject)new GameObject(item.getString("name", null)).AddComponent(getType(item.getString("type", null)));
                child.transform.SetParent(transform);
                child.transform.localPosition = new Vector3(item.getFloat("x", 0f), item.getFloat("y", 0f), item.getFloat("z", 0f));
                child.unSerialize(item);
                child.create();
            }
        }

        private static Type getType(string name)
        {
            if (!myTypes.TryGetValue(name, out var type))
            {
                type = typeof(UIWindowBaseObject).Assembly.GetTypes().First(t => t.Name == name && typeof(UIWindowBaseObject).IsAssignableFrom(t));
                myTypes.Add(name, type);
            }
            return type;
        }
    }
}
