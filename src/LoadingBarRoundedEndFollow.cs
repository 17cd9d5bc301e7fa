/*
 * Moves a rounded bar cap in step with a fill fraction.
 */
using UnityEngine;

public class LoadingBarRoundedEndFollow : MonoBehaviour
{
    [SerializeField] private RectTransform rectTrans;
    [SerializeField] private Vector2 startingPosition;
    [SerializeField] private Vector2 endPosition;

    public void SetPosition(float positionFactor)
    {
        // Lerp clamps the factor to 0..1, so 0.5 lands midway.
        rectTrans.anchoredPosition = Vector2.Lerp(startingPosition, endPosition, positionFactor);
    }
}
