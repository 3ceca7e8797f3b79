/*
 * Copies component state by reflection: only public properties declared directly on the original's
 * runtime type, readable and writable, and not named in ignoreItems, are copied; fields and
 * inherited properties are not. CreateAndCopyComponentValues first adds a component of that same
 * runtime type to the target object.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ComponentUtils
{
    public static T CopyComponentValues<T>(this T original, T destination, List<string> ignoreItems = null) where T : Component
    {
        System.Type type = original.GetType();

        PropertyInfo[] pinfos = type.GetProperties();
        foreach (var pinfo in pinfos)
        {
            // On a derived component, properties declared on base classes such as Behaviour, like
            // enabled, are skipped.
            if (pinfo.DeclaringType == type)
            {
                if (ignoreItems != null && ignoreItems.IndexOf(pinfo.Name) >= 0) continue; // ignore properties

                if (pinfo.CanWrite && pinfo.CanRead)
                {
                    pinfo.SetValue(destination, pinfo.GetValue(original, null), null);
                }
            }
        }
        
        return destination;
    }

    public static T CreateAndCopyComponentValues<T>(this T original, GameObject go, List<string> ignoreItems = null) where T : Component
    {
        System.Type type = original.GetType();
        var dst = go.AddComponent(type) as T;
        return CopyComponentValues(original, dst, ignoreItems); // copies all public properties
    }
}
