using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour {

	private bool loadScene = false;
	[SerializeField]
	private int scene;
	[SerializeField]
	private Text loadingText;
	// Update is called once per frame
	void Update () {
	 
	   // The flag makes the coroutine start only once, on the first frame.
	   if (loadScene == false) {
			 
	      loadScene = true;
			 
	      // Change the Text of LoadingText to "Loading..."
	      loadingText.text = "Loading...";
			 
	      // Start the LoadNewScene coroutine
	      StartCoroutine(LoadNewScene());

	   }

	   // When true, pulse the alpha of the loadingText

	   if (loadScene == true) {
	      // PingPong takes the text alpha up and down between 0 and 1, one way per second.
	      loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1));
	   }

	}	

	/// <summary>
	/// The loading text shows for at least three seconds before loading begins; this scene is
	/// replaced when the load is done.
	/// </summary>
	IEnumerator LoadNewScene() {
	 
	   // This line waits for 3 seconds
	   yield return new WaitForSeconds(3); 
	 
	   // LoadLevelAsync is a special kind of loader, which allows us to update the game screen to show a loading screen
	   AsyncOperation async = Application.LoadLevelAsync(scene);
	   while (!async.isDone) {
	      yield return null;
	   }
	}
		
}
