using System;
using UnityEngine;

/// <summary>
/// The in-game sign-in panel (Prefabs/IOSLogin); it reports the outcome through OnLoginFinished.
/// </summary>
public class IOSLoginUIManager : MonoBehaviour
{
    public Action<bool> OnLoginFinished;
}
