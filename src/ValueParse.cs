using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Maps a JSON object onto a class's public properties by name, and back. Unlike ValueTool it
/// needs no attributes, so plain settings classes such as LocalSave can be stored.
/// </summary>
public static class ValueParse
{
    /// <summary>
    /// A key that is missing or null leaves the property at its default.
    /// </summary>
    public static object ParseJsonToClass(Type type, object json)
    {
        IDictionary dic = (IDictionary)json;
        object target = Activator.CreateInstance(type);
        foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (pi.CanWrite && dic.Contains(pi.Name) && dic[pi.Name] != null)
            {
                pi.SetValue(target, Convert.ChangeType(dic[pi.Name], pi.PropertyType, CultureInfo.InvariantCulture), null);
            }
        }
        return target;
    }

    public static object ParseClassToJson(object obj)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        foreach (PropertyInfo pi in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (pi.CanRead)
            {
                dic[pi.Name] = pi.GetValue(obj, null);
            }
        }
        return dic;
    }
}
