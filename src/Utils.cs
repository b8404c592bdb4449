using UnityEngine;

public class Utils {

	// A place given for an 800 x 480 screen, scaled to this screen.
	public static float getX(float x){
		return x * Screen.width / 800f;
	}

	public static float getY(float y){
		return y * Screen.height / 480f;
	}
}
