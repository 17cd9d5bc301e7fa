using UnityEngine;

/// <summary>
/// A UI element and the world object that MoveObjectToUIWorldSpacePosition places at its position.
/// </summary>
[System.Serializable]
public class ObjectUIPair
{
    public GameObject UIObject;
    public Transform WorldObject;
}
