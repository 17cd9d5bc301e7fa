/*
 * Once at Awake, moves each paired world object to the world point under its UI element's
 * on-screen position.
 */
using UnityEngine;

public class MoveObjectToUIWorldSpacePosition : MonoBehaviour
{
    [SerializeField] private ObjectUIPair[] pairs;
    private void Awake()
    {
        foreach (ObjectUIPair pair in pairs)
        {
            // The UI position is read as screen pixels, and the z of the result is replaced by 1
            // on the next line.
            Vector2 screenPos = Camera.main.ScreenToWorldPoint(pair.UIObject.transform.position);
            pair.WorldObject.position = new Vector3(screenPos.x, screenPos.y, 1);
        }
    }
}
