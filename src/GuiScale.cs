/*
 * Computes one uniform GUI scale matrix and the virtual screen size from the real resolution, and
 * recomputes them on every Gui resize event. Other GUI scripts call Scale at the start of OnGUI
 * and lay out against the static width and height.
 */
using UnityEngine;

public class GuiScale : MonoBehaviour {
	public static float width=0;
	public static float height;
	public static Matrix4x4 matrix;
	public static bool scale=false;

	void Awake()
	{
		Gui.ResizeEvent+=OnResize;
	}

	public void OnResize()
	{
		// The virtual width is chosen by screen size: 850 by default, 700 for screens under
		// 500x500, 900 for screens under 300 wide and 500 high, and 1024 for screens over
		// 1000x500.
		float mulWidth=850;
		if(Screen.height<500&&Screen.width<500)
		{
			mulWidth=700;
		}

		if(Screen.height<500&&Screen.width<300)
		{
			mulWidth=900;
		}

		if(Screen.width>1000&&Screen.height>500)
		{
			mulWidth=1024;
		}
		float mulHeight=mulWidth;
		Vector2 scale=new Vector2(Screen.width/mulWidth,Screen.width/mulHeight);
		matrix=Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(scale.x,scale.y,1));
		// This reduces to mulWidth. For example, 1280x720 picks 1024, the scale is 1.25, the width
		// is 1280-256 = 1024, and the height is 720/1.25 = 576.
		width=Screen.width+mulWidth*(1-scale.x);
		height=Screen.height*(1/scale.y);
		GuiScale.scale=true;
	}
	
	public static void Scale()
	{
		if(scale)
			GUI.matrix=matrix;
	}
}
