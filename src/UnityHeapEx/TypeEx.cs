/*
 * Reflection helpers written as Type extension methods. One lists instance fields along the
 * inheritance chain. The other builds a readable type name that includes generic arguments and
 * enclosing types.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#endregion
namespace UnityHeapEx
{
    public static class TypeEx
    {
        public static IEnumerable<FieldInfo> EnumerateAllFields(this Type type)
        {
            var baseType = type.BaseType;
            if (baseType != null)
            {
                // Recursing first yields base-class fields before the type's own. GetFields
                // without DeclaredOnly also returns inherited public and protected fields, so
                // those can appear more than once.
                foreach (var field in EnumerateAllFields(baseType))
                {
                    yield return field;
                }
            }

            foreach (var field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                yield return field;
            }
        }

        public static string GetFormattedName(this Type type)
        {
            string typeName = type.Name;
            typeName = typeName.Replace('<', '(').Replace('>', ')');
            if (type.IsGenericType && !type.ContainsGenericParameters)
            {
                // Closed generics get their arguments formatted recursively, so List<int> becomes
                // "List`1(Int32)".
                typeName = typeName + '(' + string.Join(", ", type.GetGenericArguments().Select(GetFormattedName).ToArray()) + ')';
            }
            if (type.IsNested)
            {
                typeName = type.DeclaringType.GetFormattedName() + '.' + typeName;
            }
            return typeName;
        }
    }
}
