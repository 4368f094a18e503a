/*
 * Left-pads the rank point with zeros to the number of images and loads one sprite per character.
 * Four images and 57 give "0057"; a longer number shows only its leftmost digits.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Player;
namespace SelvaTec.Component
{
	public class RankPointManager : MonoBehaviour
	{
		public Image[] numbers;

		public void UpdateRankPoint()
		{
			int rankPoint = PlayerDataManager.Instance.RankPoint;
			string digits = rankPoint.ToString();
			for(int i = 0, nLen = numbers.Length - digits.Length; i < nLen; i++)
			{
				digits = "0" + digits;
			}		
			for(int i = 0, nLen = numbers.Length; i < nLen; i++)
			{
				Image digitImage = numbers[i];
				digitImage.sprite = Resources.Load<Sprite>("Image/Number/stage_num_" + digits[i]);
				digitImage.SetNativeSize();
			}
		}
	}
}
