using UnityEngine;

/// <summary>
/// Holds one value on a view object, such as the id behind a button, for its click handler.
/// </summary>
public class UIData : MonoBehaviour
{
    public object data;
}
