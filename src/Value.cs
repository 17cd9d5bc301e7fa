using UnityEngine.Events;

/// <summary>
/// A value UISliderSnapToValue can snap to, and what happens once the slider reaches it.
/// </summary>
[System.Serializable]
public class Value
{
    public float SnapValue;
    public UnityEvent OnValueReachedUnityEvent = new UnityEvent();
}
