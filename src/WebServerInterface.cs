/*
 * Downloads one text file once at startup through a WWW coroutine. fetchedText stays empty until
 * the request finishes, and then holds the response body.
 */
using UnityEngine;
using System.Collections;

public class WebServerInterface : MonoBehaviour {
	
	public string serverAddress;
	public string fileName;
	public string fetchedText=string.Empty;
	
	// Use this for initialization
	void Start () {
		
      	StartCoroutine(getFile());

	}
	
	// Update is called once per frame
	void Update () {
	
	}

 IEnumerator getFile()
  {
        // Plain concatenation, so any separator must already be part of serverAddress or fileName.
        string completePath=serverAddress+fileName;
        Debug.Log(completePath);
        WWW www = new WWW(completePath);
		
        yield return www;		
		
		fetchedText=www.text;
    }
	
	
}
