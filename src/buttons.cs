/*
 * Button handlers that load the next scene in build order or quit the application.
 */
using UnityEngine;
using UnityEngine.UI;
public class buttons : MonoBehaviour {
	public static int levelN = 0;

	public void pressNextLevel(){
		Application.LoadLevel(Application.loadedLevel +1);

	}

	public void pressExit(){
		Application.Quit();
	}

}
