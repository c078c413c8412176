using System;
using System.Reflection;

/// <summary>
/// Reads a public field or property of an object by name, such as "power2" of a weapon row.
/// </summary>
public static class ClassInstancePropertyVisitor
{
    /// <summary>
    /// The value of the public field or property of that name; null when there is none.
    /// </summary>
    public static object GetInstancePropertyValue(object instance, string name)
    {
        Type type = instance.GetType();
        FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            return field.GetValue(instance);
        }
        PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        if (property != null)
        {
            return property.GetValue(instance, null);
        }
        return null;
    }

    public static float GetFloatPropertyValue(object instance, string name)
    {
        return Convert.ToSingle(GetInstancePropertyValue(instance, name));
    }
}
