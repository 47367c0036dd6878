using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLoadScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Loads the menu on the first frame when cloud data is in sync; this polls once every
        // frame until then.
        if (CloudSyncManager.instance.dataInSync)
        {
            SceneManager.LoadScene("Menu");
        }
	}
}
