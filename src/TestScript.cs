using UnityEngine;

public class TestScript : MonoBehaviour {

    public static TestScript instance;

	// Use this for initialization
	void Awake () {

        // The first instance survives scene loads; any later copy is destroyed.
        if (instance ==null)
        {
            DontDestroyOnLoad(this.gameObject);
        }else
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        

        
    }
	
	// Update is called once per frame
	void Update () {
		
	}




}
