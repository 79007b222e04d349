/*
 * Converts by reflection between loosely typed data (dictionaries, lists, boxed values) and record
 * classes. ParseJsonToClass walks the target type recursively: arrays element by element, record
 * classes property by property with ColumnAttribute or WebValueAttribute names as keys, and leaf
 * values through Convert. ParseClassToJson goes the other way but always keys by ColumnAttribute,
 * so WebValueAttribute names play no part in its output.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class ValueTool
{
    /// <summary>
    /// 从本地数据库
    /// </summary>
    public static T ParseLocalToClass<T>(object baseValue)
    {
		// A null source gives default(T), which is null for the record classes, rather than an
		// empty object.
		if(baseValue == null)
			return default(T);
        return (T)ParseJsonToClass<ColumnAttribute>(typeof(T), baseValue);
    }

    public static T ParseWebToClass<T>(object baseValue)
    {
        return (T)ParseJsonToClass<WebValueAttribute>(typeof(T), baseValue);
    }

    private static object ParseJsonToClass<T>(Type targetType, object baseValue) where T : Attribute
    {
        // The source must implement IList; the new array takes its count, and each item is parsed
        // against the element type.
        if (targetType.IsArray)
        {
            IList baseArray = (IList)baseValue;
            Array target = (Array)Activator.CreateInstance(targetType, baseArray.Count);

            for (int i = 0; i < target.Length; i++)
            {
                target.SetValue(ParseJsonToClass<T>(targetType.GetElementType(), baseArray[i]), i);
            }
            return target;
        }
        else if (targetType.Namespace == null || targetType.Namespace.StartsWith("DataValue"))
        {
            // Requires a parameterless constructor.
            object target = Activator.CreateInstance(targetType);

            PropertyInfo[] properties = targetType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            IDictionary hashTable = (IDictionary)baseValue;

            foreach (PropertyInfo pi in properties)
            {
                T attr = (T)Attribute.GetCustomAttribute(pi, typeof(T), false);

                if (attr != null)
                {
                    string key = (typeof(T) == typeof(ColumnAttribute)) ? (attr as ColumnAttribute).columnName : (attr as WebValueAttribute).webValueName;

                    // Missing or null keys leave the property at its constructed default, so
                    // partial rows are accepted.
                    if (!hashTable.Contains(key))
                        continue;

                    if (hashTable[key] == null)
                        continue;

                    pi.SetValue(target, ParseJsonToClass<T>(pi.PropertyType, hashTable[key]), null);
                }
            }
            return target;
        }
        else if (targetType.IsValueType || targetType.Equals(typeof(string)))
        {
            if (targetType.Equals(typeof(short)))
            {
                return Convert.ToInt16(baseValue);
            }
            else if (targetType.Equals(typeof(int)))
            {
                return Convert.ToInt32(baseValue);
            }
            else if (targetType.Equals(typeof(long)))
            {
                return Convert.ToInt64(baseValue);
            }
            else if (targetType.Equals(typeof(float)))
            {
                return Convert.ToSingle(baseValue);
            }
            else if (targetType.Equals(typeof(double)))
            {
                return Convert.ToDouble(baseValue);
            }
            else if (targetType.Equals(typeof(bool)))
            {
                return Convert.ToBoolean(baseValue);
            }
            else if (targetType.Equals(typeof(byte)))
            {
                return Convert.ToByte(baseValue);
            }
            else if (targetType.Equals(typeof(string)))
            {
                return baseValue.ToString();
            }
            else if (targetType.Equals(typeof(DateTime)))
            {
                return Convert.ToDateTime(baseValue);
            }
        }
        else if (targetType.Equals(typeof(ArrayList)))
        {
            IList il = (IList)baseValue;
            if (il == null || il.Count == 0)
            {
                return new ArrayList();
            }
            return new ArrayList(il);
        }
        return null;
    }

    public static object ParseClassToJson(object bValue)
    {
        if (bValue == null)
            return null;

        Type bValueType = bValue.GetType();

        if (bValueType.IsArray)
        {
            // An empty array comes back as null, not as an empty list.
            if (((Array)bValue).Length == 0)
                return null;

            IList targetArray = new ArrayList();

            for (int i = 0; i < ((Array)bValue).Length; i++)
            {
                targetArray.Add(ParseClassToJson(((Array)bValue).GetValue(i)));
            }
            return targetArray;
        }
        else if (bValueType.Namespace == null || bValueType.Namespace.StartsWith("DataValue"))
        {
            IDictionary dictionary = new Hashtable();
            PropertyInfo[] properties = bValueType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            ColumnAttribute attr = null;
            foreach (PropertyInfo pi in properties)
            {
                attr = (ColumnAttribute)Attribute.GetCustomAttribute(pi, typeof(ColumnAttribute), false);
                if (attr != null)
                {
                    // Hashtable.Add throws if two properties share a columnName; null property
                    // values are stored as null entries.
                    dictionary.Add(attr.columnName, ParseClassToJson(pi.GetValue(bValue, null)));
                }
            }
            return dictionary;
        }
        else if (bValueType.IsValueType ||
                bValueType.Equals(typeof(string)) ||
                bValueType.Equals(typeof(ArrayList)) ||
                bValueType.Equals(typeof(BitArray)))
        {
            return bValue;
        }
        // Other types, such as classes in namespaces other than DataValue, produce null.
        return null;
    }
}
