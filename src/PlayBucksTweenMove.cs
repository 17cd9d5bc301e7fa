/************************************************
 *          PlayBucksTweenMove
 * 
 * This is for the animation pushing free PlayBucks
 * up to the PlayBucks counter in the top Header Canvas.
 * 
 * In order to properly bind the position of the PlayBucks object
 * on the header as the endPosition, the object needs to be parented
 * to the canvas or a child of the canvas (currently it is parented to the
 * Popup Queue Canvas)
 * 
 ***********************************************/
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayBucksTweenMove : MonoBehaviour
{
    [SerializeField] private Image playBucksImage;

    [SerializeField] private AnimationCurve pathCurve;
    [SerializeField] private float movementSpeed;

    [SerializeField] private float strengthMin;
    [SerializeField] private float strengthMax;

    [SerializeField] private RectTransform rectTrans;

    private Vector3 startingPosition;

    private Vector3 endPosition;

    void Start()
    {
        // SetParent keeps world position and scale, so the next two lines reset them to the canvas
        // anchor and unit size before the start point is read.
        transform.SetParent(PopUpQueueUIController.instance.canvas.transform);
        rectTrans.anchoredPosition = Vector2.zero;
        rectTrans.localScale = Vector2.one;
        startingPosition = transform.position;
        GameObject obj = UIController.instance.GetHeaderPlayBucksObject();
        // The target is fixed once here; if the header counter moves later, the icon still flies
        // to the old point.
        endPosition = Camera.main.WorldToScreenPoint(obj.transform.position);
        StartCoroutine(Move());
    }

    void ScaleUp()
    {
        transform.DOScale(2, .2f);
        playBucksImage.DOColor(new Color(1, 1, 1, 0), .2f).OnComplete(Destroy);
    }

    /// <summary>
    /// The one-argument Destroy below is Unity's Object.Destroy, not this method.
    /// </summary>
    void Destroy()
    {
        UIController.instance.UpdatePlayBucksCurrencyUI();
        Destroy(this.gameObject);
    }

    IEnumerator Move()
    {
        float step = 0;
        float randomStrength = Random.Range(strengthMin, strengthMax);

        while (step <= 1)
        {
            // The flight lasts about 1 / movementSpeed seconds; speed 2 gives roughly half a
            // second.
            step += Time.deltaTime * movementSpeed;


            // Lerp clamps step at 1. The bend from the straight line is step times the offset:
            // strength 100 and curve 0.5 at step 0.5 give 25 units left.
            transform.position = Vector3.Lerp(startingPosition, endPosition + (Vector3.left * randomStrength * pathCurve.Evaluate(step)), step);

            yield return null;
        }
                
        ScaleUp();
        yield return null;
    }
}
