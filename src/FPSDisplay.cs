/*
 * Shows the frame rate as on-screen text and refreshes the label every quarter second from the
 * value that Update computes each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    public int avgFrameRate;
    public Text display_Text;
    
    void Start()
    {
        StartCoroutine(UpdateText());
    }

    /// <summary>
    /// Unscaled time keeps the reading independent of Time.timeScale; a 0.0167 s frame gives 59.88,
    /// which the cast cuts to 59.
    /// </summary>
    public void Update()
    {
        //Framerate not delta time
        avgFrameRate = (int)(1f / Time.unscaledDeltaTime);
    }

    //Current framerate every .25 s
    private IEnumerator UpdateText() 
    {
        while(true)
        {
            display_Text.text = avgFrameRate.ToString() + " FPS";
            yield return new WaitForSeconds(0.25f);
        }
    }
}
