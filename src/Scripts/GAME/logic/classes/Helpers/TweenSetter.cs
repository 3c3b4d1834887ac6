/*
 * Base for setters that push a tween's current value into a target. serialize stores the concrete
 * type's full name as tweenSetterType, which the serializer passes to Activator, so subclasses
 * need a public parameterless constructor.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace Hashing
{
    public abstract class TweenSetter : ni.serialization.ISerializable
    {
        protected Object target;

        public abstract void ApplyValue(System.Object value);

        public virtual void unSerialize(ni.serialization.JsonSerializer j)
        {
        }

        public virtual void serialize(ni.serialization.JsonSerializer j)
        {
            j.@add("tweenSetterType", this.GetType().ToString());
        }

        public virtual TweenSetter SetTarget(System.Object target)
        {
            this.target = target;
            return this;
        }
    }
}
