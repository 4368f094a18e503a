/*
 * On Awake, picks an orthographic size and a canvas reference resolution from the main camera's
 * height-to-width ratio. The ratio is rounded to two decimals so it can be compared exactly
 * against fixed values. The CamSize getter also configures every listed CanvasScaler and records
 * the size in CommonState, so each read repeats these steps. Awake reads it once and applies the
 * size to every listed camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SelvaTec.Component
{
	public class ScreenManager : MonoBehaviour
	{
		public GameObject LetterBase;
		public List<Camera> Cams;
		public List<Canvas> UIBases;
		private float CamSize
		{
			get
			{
				float letterWeight = 0;
				float camSize = 9.6f;
				float width = Camera.main.pixelWidth;
				float height = Camera.main.pixelHeight;
				float ratio = height / width;
				// A 1080 by 1920 screen gives 1.78, which matches no branch, so the defaults stay:
				// size 9.6, reference 1080 by 1920, matching on width.
				ratio = (float)System.Math.Round(ratio,2);
				Debug.Log(">>"+ width + " / " + height + " / " + ratio);
				float refWidth = 1080;
				float refHeight = 1920;
				Common.CommonState.LETTER_BOX = false;
				if(ratio == 1.6f)
				{
					refWidth = 1200f;	
					letterWeight = 1f;
				}
				else if(ratio == 2.17f)
				{
					camSize = 11.4f;
				}
				else if(ratio == 1.33f)
				{
					refWidth = 1536.0f;
					refHeight = 2048.0f;
					camSize = 10.2f;					
					letterWeight = 1f;
				}
				else if(ratio == 1.5f)
				{
					letterWeight = 1f;
				}
				Debug.Log("Size > " + ratio + " / " + camSize + " / " + width + " / " + height );
				for(int i = 0, nLen = UIBases.Count; i < nLen; i++)
				{
					Canvas canvas = UIBases[i];
					if(Common.CommonState.LETTER_BOX)
					{
						GameObject letter = MonoBehaviour.Instantiate(LetterBase);
						letter.transform.SetParent(canvas.gameObject.transform, false);
					}
					CanvasScaler cs = canvas.GetComponent<CanvasScaler>();
					cs.referenceResolution = new Vector2(refWidth, refHeight);
					// A value of 0 scales the canvas by width and 1 by height.
					cs.matchWidthOrHeight = letterWeight;
				}
				Common.CommonState.CamSize = camSize;
				return camSize;
			}
		}
		private void Awake()
		{
			float size = CamSize;
			for(int i = 0, nLen = Cams.Count; i < nLen; i++)
			{				
				Cams[i].orthographicSize = size;
			}
		}
	}
}
