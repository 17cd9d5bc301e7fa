/*
 * Disables both this object and anything it hits in 2D whose name contains one of the configured
 * substrings.
 */
using UnityEngine;

public class DestroyObstaclesOnContact : MonoBehaviour
{
    [Tooltip("Any objects with any of these strings contained in their name will be destroyed")]
    [SerializeField] private string[] containingNames;
    private void OnCollisionEnter2D(Collision2D other)
    {
        foreach (string n in containingNames)
        {
            if(other.gameObject.name.Contains(n))
            {
                other.gameObject.SetActive(false);
                // Detaches from its parent while keeping its world position, then disables itself.
                gameObject.transform.SetParent(null, true);
                gameObject.SetActive(false);
            }
        }
    }
}
