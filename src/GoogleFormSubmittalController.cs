/*
 * Posts contact details to a form URL. SendContactSubmittal starts the SendForm coroutine on this
 * component. That coroutine builds a WWWForm from three required entries and an optional email
 * entry, waits for the request and disposes it. It then reports completion through the callback
 * with 0. Start sets the static instance from the first component to run it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleFormSubmittalController : MonoBehaviour
{
    public static GoogleFormSubmittalController instance;
    
    void Start()
    {
        // Later components leave the first instance in place and are not destroyed.
        if(instance == null)
        {
            instance = this;
        }
    }

    public void SendContactSubmittal(string googleFormURL, GoogleFormEntry playFabIDEntry, GoogleFormEntry contactTypeEntry, GoogleFormEntry contactDetailsEntry, GoogleFormEntry emailEntry = null, System.Action<int> callBack = null)
    {
        // The inner lambda ignores its argument and passes 0 to the caller's callback.
        StartCoroutine(SendForm(googleFormURL, playFabIDEntry, contactTypeEntry, contactDetailsEntry, emailEntry, googleFormCoroutineCallBack=>
        {
            callBack?.Invoke(0);
        }));
    }

    private IEnumerator SendForm(string googleFormURL, GoogleFormEntry playFabIDEntry, GoogleFormEntry contactTypeEntry, GoogleFormEntry contactDetailsEntry, GoogleFormEntry emailEntry = null, System.Action<int> callBack = null)
    {
        WWWForm form = new WWWForm();
        form.AddField(playFabIDEntry.EntryCode, playFabIDEntry.EntryText); 
        form.AddField(contactTypeEntry.EntryCode, contactTypeEntry.EntryText); 
        form.AddField(contactDetailsEntry.EntryCode, contactDetailsEntry.EntryText); 
        if(emailEntry != null)
        {
            form.AddField(emailEntry.EntryCode, emailEntry.EntryText); 
        }

        byte[] rawData = form.data;

        WWW www = new WWW(googleFormURL, rawData);

        yield return www;
        www.Dispose();

        callBack?.Invoke(0);
    }
}
