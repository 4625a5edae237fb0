using UnityEngine;
public class Fading : MonoBehaviour 
{
	public Texture2D fadeouttexture;
	/// <summary>
	/// Static, so every instance shares one speed; at 0.8 a full fade between alpha 1 and 0 takes 1
	/// / 0.8 = 1.25 seconds.
	/// </summary>
	public static float fadespeed=0.8f;
	private int drawdepth = -1000; // the texture's order int the draw hierarchy: a low number means render on top.
	/// <summary>
	/// Starting at 1 with fadedir -1 means the scene opens fully covered and fades the overlay
	/// away.
	/// </summary>
	private float alpha = 1.0f; // the texture's alpha value between 0 and 1
	private int fadedir =-1; // the direction to fade: in = -1 or out = 1 

/// <summary>
/// OnGUI can run several times per frame, so the alpha steps only on the repaint event, once a frame.
/// </summary>
void OnGUI(){ 
		// fade out/in the alpha
		if (Event.current.type == EventType.Repaint)
			alpha += fadedir * fadespeed * Time.deltaTime;  
		// -1.0 to 1.0 is the full interval (see 'fadedir' value comment)
		alpha = Mathf.Clamp01(alpha);   
		// force (clamp) the number between 0 and 1 because GUI.color uses alpha values between 0 and 1
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		// set color with new alpha 
		GUI.depth = drawdepth; 
		// make the black texture render on top (drawn last) 
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeouttexture); 
		// draw the texture to fit the entire screen area 
	}

	public float beginfade(int direction)
	{
		fadedir = direction; // set the fade direction
		return(fadespeed); // return the fade speed variable so it can be used by other scripts
	}
	
	void OnLevelWasLoaded(){ // example: fade in on new level loads
		beginfade(-1); // call fade in
	}
}
