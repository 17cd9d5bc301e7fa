/*
 * Every frame, copies the assigned SpriteRenderer's colour onto the Text component on this
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateTextColor : MonoBehaviour
{
    [SerializeField] private SpriteRenderer rendererToMatch;
    private Text textToUpdate;

    private void Awake()
    {
        textToUpdate = GetComponent<Text>();
    }

    private void Update()
    {
        textToUpdate.color = rendererToMatch.color;
    }
}
