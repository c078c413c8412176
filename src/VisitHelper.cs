using System;
using UnityEngine;

/// <summary>
/// Runs an action on every component of a type in an object's tree, inactive parts included.
/// </summary>
public static class VisitHelper
{
    /// <summary>
    /// A null root visits nothing: FeatureMovie sets an effect's sorting order before its Init
    /// gives the controller its object (Init then sets it again).
    /// </summary>
    public static void visitAllCom<T>(GameObject root, Action<T> action)
    {
        if (root == null)
            return;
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
