/*
 * Converts tweens to and from JSON text. A "class" key tells a single float tween ("Tween") from a
 * chain ("TweenChain"); chains keep their members in a nested "children" array and are read and
 * written recursively. A float tween stores its numbers, its setter's type and fields through
 * TweenSetter.serialize, and its ease as a type name plus a method name. Loading rebuilds the ease
 * delegate through EaseRegistry and the setter through Activator, then binds the setter to the
 * caller's target.
 */
using Hashing;
using Game.Systems;
using UnityEngine;
using ni.serialization;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace TweenEditor
{
    public static class TweenSerializer
    {
        public static ITween LoadTween(string path, object target, bool isCycle = false)
        {
            var _json = JsonSerializer.createFromTextFile(null, path, true);
            return TweenSerializer.ReadTween(_json, target, isCycle);
        }

        public static void SaveTween(ITween tween, string tweenName)
        {
            var _json = new JsonSerializer();
            TweenSerializer.WriteTween(_json, tween);
            // The target file is Assets/Resources/Tweens/ plus the name plus .txt, and the JSON is
            // written in one call.
            FileWriter _writer = new FileWriter("Assets/Resources/Tweens/" + tweenName + ".txt");
            _writer.Write(_json.serialize());
        }

        private static ITween ReadTween(JsonSerializer json, object target, bool isCycle)
        {
            json.getString("class", "");
            var _className = json.getString("class", "");
            if (_className != null)
            {
                if (_className == "Tween")
                {
                    return TweenSerializer.ReadSingleTween(json, target, isCycle);
                }

                if (_className == "TweenChain")
                {
                    return TweenSerializer.ReadChain(json, target, isCycle);
                }
            }
            // A missing or unknown class gives null, which callers receive as the loaded tween.
            return null;
        }

        private static FloatTween ReadSingleTween(JsonSerializer json, object target, bool isCycle)
        {
            // Missing numeric keys read as 0.
            var _duration = json.getFloat("duration", 0f);
            var _startValue = json.getFloat("startValue", 0f);
            var _finishValue = json.getFloat("finishValue", 0f);
            // The ease type is matched by simple name, the same ReflectedType.Name that
            // WriteFloatTween stores.
            EaseFunction _tweenEaseFunction = (EaseFunction)Delegate.CreateDelegate(typeof(EaseFunction), EaseRegistry.EaseTypes.Find(delegate(Type t)
            {
                return t.Name.Equals(json.getString("tweenEaseType", ""));
            }).GetMethod(json.getString("tweenEaseFunction", "")));
            TweenSetter _tweenSetter = (TweenSetter)Activator.CreateInstance(Type.GetType(json.getString("tweenSetterType", "")));
            // SetTarget runs before unSerialize because a setter can read state from its target
            // that unSerialize builds on; MaterialColorSetter takes its start colour in SetTarget
            // and computes its difference from it in unSerialize.
            _tweenSetter.SetTarget(target);
            _tweenSetter.unSerialize(json);
            return new FloatTween(_duration, _startValue, _finishValue, _tweenEaseFunction, new TweenCallback(_tweenSetter.ApplyValue), isCycle);
        }

        private static TweenChain ReadChain(JsonSerializer json, object target, bool isCycle)
        {
            TweenChain _chain = new TweenChain(false);
            JsonSerializer.Array _children = json.getArray("children");
            if (_children != null)
            {
                for (int i = 0; i < _children.size(); i++)
                {
                    var _item = _children.getItem(i);
                    // Every child gets the same target and isCycle as the chain.
                    _chain.Add(TweenSerializer.ReadTween(_item, target, isCycle));
                }
            }
            return _chain;
        }

        private static void WriteTween(JsonSerializer json, ITween tween)
        {
            if (tween is FloatTween)
            {
                json.add("class", "Tween");
                TweenSerializer.WriteFloatTween(json, tween as FloatTween);
                return;
            }
            // Any other ITween type leaves the JSON without a class key.
            if (tween is TweenChain)
            {
                json.add("class", "TweenChain");
                TweenSerializer.WriteChain(json, tween as TweenChain);
            }
        }

        /// <summary>
        /// The tween's setter callback must be an instance method of a TweenSetter, since the
        /// setter is taken from the delegate's Target.
        /// </summary>
        private static void WriteFloatTween(JsonSerializer json, FloatTween tween)
        {
            json.add("duration", tween.GetDuration());
            json.add("startValue", tween.GetStartValue());
            json.add("finishValue", tween.GetFinishValue());
            ((TweenSetter)tween.GetSetter().Target).serialize(json);
            json.add("tweenEaseType", tween.GetEaseFunction().Method.ReflectedType.Name);
            json.add("tweenEaseFunction", tween.GetEaseFunction().Method.Name);
        }

        private static void WriteChain(JsonSerializer json, TweenChain chain)
        {
            List<ITween> _list = chain.GetTweens();
            // An empty chain writes no children key, and ReadChain reads that back as an empty
            // chain.
            if (_list.Count > 0)
            {
                JsonSerializer.Array _children = json.addArray("children", null);
                foreach (var item in _list)
                {
                    TweenSerializer.WriteTween(_children.addItem(), item);
                }
            }
        }
    }
}
