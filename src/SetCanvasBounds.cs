/*
 * Each frame, compares the area from GetSafeArea with the last applied one and, when it differs,
 * turns that pixel rectangle into normalized anchors on the panel. lastSafeArea starts empty, so
 * the first Update always applies the area.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
	public RectTransform canvas;
	public RectTransform panel;
	Rect lastSafeArea = new Rect(0, 0, 0, 0);
	 Rect GetSafeArea()
	{
		float cx = 0;
		float cy = 0;
		float cw = Screen.width;
		float ch = Screen.height; 

	   return new Rect(cx,cy,cw,ch);
	}

	void Start()
	{

	}

	void ApplySafeArea(Rect area)
	{
		Vector2 anchorMin = area.position;
		Vector2 anchorMax = area.position + area.size;
		// Dividing by screen size normalizes the rectangle, so a full 1080 by 1920 rectangle on a
		// 1080 by 1920 screen gives anchors from (0,0) to (1,1).
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;
		panel.anchorMin = anchorMin;
		panel.anchorMax = anchorMax;

	
		lastSafeArea = area;
	}

	// Update is called once per frame
	void Update()
	{
		Rect safeArea = GetSafeArea();

		if (safeArea != lastSafeArea)
			ApplySafeArea(safeArea);

	}
}
