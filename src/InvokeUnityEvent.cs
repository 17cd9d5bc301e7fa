/*
 * Fires an inspector-assigned UnityEvent each time its public InvokeEvent method is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class InvokeUnityEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent unityEvent;

    public void InvokeEvent()
    {
        unityEvent.Invoke();
    }
}
