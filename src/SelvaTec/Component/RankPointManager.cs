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
			string rp = rankPoint.ToString();
			// Left-pads with zeros to one digit per image, e.g. 42 on five images becomes "00042".
			for(int i = 0, nLen = numbers.Length - rp.Length; i < nLen; i++)
			{
				rp = "0" + rp;
			}		
			// Assumes the point value has no more digits than there are images.
			for(int i = 0, nLen = numbers.Length; i < nLen; i++)
			{
				Image num = numbers[i];
				num.sprite = Resources.Load<Sprite>("Image/Number/stage_num_" + rp[i]);
				num.SetNativeSize();
			}
		}
	}
}
