/*
 * Sets the slider from the saved speed multiplier and snaps it at Awake, and snaps it again
 * whenever a drag ends. Each snap animates the slider to the nearest configured value and then
 * fires that value's event. Only one snap coroutine runs at a time, so a new request during a snap
 * only changes its target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISliderSnapToValue : MonoBehaviour, IEndDragHandler
{
    [SerializeField] private float snapSpeed = 3;
    [SerializeField] private Value[] valuesToSnapTo;
    private Slider slider;

    private Value currentTarget;

    private Coroutine snapCo;

    private void Awake()
    {
        slider = GetComponent<Slider>();
        slider.value = PlayerPrefs.GetFloat("SpeedMultiplier",1);
        SnapToClosestValue();
    }
    public void SnapToClosestValue()
    {
        float closestDifference = Mathf.Infinity;

        foreach (Value v in valuesToSnapTo)
        {
            // Because the comparison is strict, ties keep the earlier entry; for example, a value
            // of 1.5 with targets 1 and 2 picks 1.
            if (Mathf.Abs(slider.value - v.SnapValue) < closestDifference)
            {
                closestDifference = Mathf.Abs(slider.value - v.SnapValue);
                currentTarget = v;
            }
        }

        if (snapCo == null)
            snapCo = StartCoroutine(SnapCo());

    }

    IEnumerator SnapCo()
    {
        float startValue = slider.value;

        float t = 0;
        while (t < 1)
        {
            // t reaches 1 after about 1/snapSpeed seconds, which is a third of a second at the
            // default of 3. Lerp clamps t, so the last step lands exactly on the target.
            t += Time.deltaTime * snapSpeed;
            slider.value = Mathf.Lerp(startValue, currentTarget.SnapValue, t);
            yield return null;
        }
        currentTarget.OnValueReachedUnityEvent.Invoke();
        snapCo = null;
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        SnapToClosestValue();

    }

}
