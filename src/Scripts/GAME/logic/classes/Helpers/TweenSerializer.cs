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
        public static ITween LoadTween(string folderPath, object target, bool isCycle = false)
        {
            var _json = JsonSerializer.createFromTextFile(null, folderPath, true);
            return TweenSerializer.ReadTween(_json, target, isCycle);
        }

        public static void SaveTween(ITween tween, string sourceName)
        {
            var _json = new JsonSerializer();
            TweenSerializer.WriteTween(_json, tween);
            FileWriter _sw = new FileWriter("Assets/Resources/Tweens/" + sourceName + ".txt");
            _sw.Write(_json.serialize());
        }

        private static ITween ReadTween(JsonSerializer json, object target, bool isCycle)
        {
            json.getString("class", "");
            var _key = json.getString("class", "");
            if (_key != null)
            {
                if (_key == "Tween")
                {
                    return TweenSerializer.ReadSingleTween(json, target, isCycle);
                }

                if (_key == "TweenChain")
                {
                    return TweenSerializer.ReadChain(json, target, isCycle);
                }
            }
            return null;
        }

        private static FloatTween ReadSingleTween(JsonSerializer json, object target, bool isCycle)
        {
            var _duration = json.getFloat("duration", 0f);
            var _startValue = json.getFloat("startValue", 0f);
            var _finishValue = json.getFloat("finishValue", 0f);
            EaseFunction _tweenEaseFunction = (EaseFunction)Delegate.CreateDelegate(typeof(EaseFunction), EaseRegistry.EaseTypes.Find(delegate(Type t)
            {
                return t.Name.Equals(json.getString("tweenEaseType", ""));
            }).GetMethod(json.getString("tweenEaseFunction", "")));
            TweenSetter _tweenSetter = (TweenSetter)Activator.CreateInstance(Type.GetType(json.getString("tweenSetterType", "")));
            _tweenSetter.SetTarget(target);
            _tweenSetter.unSerialize(json);
            var _commonTween = new FloatTween(_duration, _startValue, _finishValue, _tweenEaseFunction, new TweenCallback(_tweenSetter.ApplyValue), isCycle);
            return _commonTween;
        }

        private static TweenChain ReadChain(JsonSerializer json, object target, bool isCycle)
        {
            TweenChain _commonChain = new TweenChain(false);
            JsonSerializer.Array _children = json.getArray("children");
            if (_children != null)
            {
                for (int i = 0; i < _children.size(); i++)
                {
                    var _item = _children.getItem(i);
                    _commonChain.Add(TweenSerializer.ReadTween(_item, target, isCycle));
                }
            }
            return _commonChain;
        }

        private static void WriteTween(JsonSerializer json, ITween tween)
        {
            if (tween is FloatTween)
            {
                json.add("class", "Tween");
                var _commonTween = tween as FloatTween;
                TweenSerializer.WriteFloatTween(json, _commonTween);
                return;
            }
            if (tween is TweenChain)
            {
                json.add("class", "TweenChain");
                var _commonChain = tween as TweenChain;
                TweenSerializer.WriteChain(json, _commonChain);
            }
        }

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
