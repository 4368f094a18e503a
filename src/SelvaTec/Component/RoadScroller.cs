/*
 * Scrolls the main texture upward by elapsed time times speed, wrapped into the range 0 to 1.
 * Because it writes sharedMaterial, every renderer sharing that material scrolls too.
 */
using UnityEngine;
namespace SelvaTec.Component
{
	public class RoadScroller : MonoBehaviour
	{
		Renderer background;
		float ScrollYSpeed = DEFAULT_SPEED;
		const float DEFAULT_SPEED = 0.5f;
		// Use this for initialization
		void Start()
		{
			background = GetComponent<Renderer>();
		}

		// Update is called once per frame
		void Update()
		{
			float ScrollY = Mathf.Repeat(Time.time * ScrollYSpeed, 1);
			background.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, ScrollY));
		}

		public void SpeedUP()
		{
			ScrollYSpeed = 2.0f;
		}
		public void SpeedDown()
		{
			ScrollYSpeed = DEFAULT_SPEED;
		}
	}
}
