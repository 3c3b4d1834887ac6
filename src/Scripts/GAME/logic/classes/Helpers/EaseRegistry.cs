/*
 * Reflection lookup of ease types: every type in the executing assembly whose namespace is exactly
 * ni.tween.ease becomes an ease group, and the editor binds that group's static methods as
 * EaseFunction delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Units;
using System.Reflection;
using ni.utils.str;
using System;

namespace TweenEditor
{
    public static class EaseRegistry
    {
        private static List<Type> FindTypesInNamespace(Str namespaceName)
        {
            Type[] _types = Assembly.GetExecutingAssembly().GetTypes();

            List<Type> _result = new List<Type>();
            foreach (var t in _types)
            {
                // Ordinal exact match, so child namespaces are left out.
                if (String.Equals(t.Namespace, namespaceName.String, StringComparison.Ordinal))
                {
                    _result.Add(t);
                }
            }
            return _result;
        }

        /// <summary>
        /// Static fields initialise in textual order, so this must stay above EaseTypes, whose
        /// initialiser reads it.
        /// </summary>
        public static readonly Str EaseNamespace = Str.create("ni.tween.ease");

        public static List<Type> DefaultSetterList = CreateSetterTypeList();

        public static readonly List<Type> EaseTypes = FindTypesInNamespace(EaseNamespace);

        public static Type FindEaseType(string type)
        {
            // Returns null when no ease type has that simple name.
            return EaseTypes.Find(delegate(Type t)
            {
                return t.Name.Equals(type);
            });
        }

        public static Color LerpColor(Color startValue, Color difference, float t)
        {
            // Takes a difference rather than an end colour and does not clamp t: start (0,0,0,1),
            // difference (1,0,0,0) and t 0.5 give (0.5,0,0,1).
            return new Color(startValue.r + difference.r * t, startValue.g + difference.g * t, startValue.b + difference.b * t, startValue.a + difference.a * t);
        }

        private static List<Type> CreateSetterTypeList()
        {
            return new List<Type>
            {
                typeof(PositionXSetter),
                typeof(PositionYSetter),
                typeof(PositionZSetter),
                typeof(RotationXSetter),
                typeof(RotationYSetter),
                typeof(RotationZSetter),
                typeof(ScaleXSetter),
                typeof(ScaleYSetter),
                typeof(ScaleZSetter)
            };
        }
    }
}
