/*
 * Hides a text object when enabled and shows it again five seconds later.
 */
using UnityEngine;
public class packsCheckInternetConnectionSCript : MonoBehaviour {

	public GameObject checkInternetTextObject;
	
	void OnEnable()
	{
		checkInternetTextObject.SetActive (false);
		// Invoke finds the method by its name string, so renaming the method stops the text from
		// ever appearing.
		Invoke ("enableInternetConnectivityText",5f);
	}

	void enableInternetConnectivityText()
	{
		checkInternetTextObject.SetActive (true);
	}

}
