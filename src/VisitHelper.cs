using System;
using UnityEngine;

/// <summary>
/// Runs an action on every component of a type in an object's tree, inactive parts included.
/// </summary>
public static class VisitHelper
{
    public static void visitAllCom<T>(GameObject root, Action<T> action)
    {
        T[] components = root.GetComponentsInChildren<T>(true);
        for (int i = 0; i < components.Length; i++)
        {
            action(components[i]);
        }
    }

    public static void visitAllRenderer(GameObject root, Action<Renderer> action)
    {
        visitAllCom<Renderer>(root, action);
    }
}
