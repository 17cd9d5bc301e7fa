/*
 * Makes the canvas match height on wider screens: 1536x2048 (0.75) switches, while 1080x1920
 * (0.5625) keeps its inspector setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceScaler : MonoBehaviour
{
    [SerializeField] private CanvasScaler canvasScaler;

    void Start()
    {
        canvasScaler = GetComponent<CanvasScaler>();

        int width = Screen.width;
        int height = Screen.height;

        if((float)width / height >= 0.6f)
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
    }
}
