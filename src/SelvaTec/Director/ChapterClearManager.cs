using SelvaTec.Common;
using SelvaTec.Sound;
using UnityEngine;
using SelvaTec.Game;
using UnityEngine.UI;

namespace SelvaTec.Director
{
    /// <summary>
    /// Chapter-clear screen. Show receives the style of the cleared stage.
    /// </summary>
    public class ChapterClearManager : MonoBehaviour
    {  
        public GameObject CarContainer;
        public void Show(CommonData.STAGE_STYLE stageStyle)
        {
            // 챕터 보상 차 (GameDirector 와 같음): DESK Car29, KITCHEN Car40, GROUND Car50, BEACH Car58
            string carFile = "Car/" + new string[] { "", "Car29", "Car40", "Car50", "Car58" }[(int)stageStyle];
            GameObject carMain = Instantiate(Resources.Load<GameObject>(carFile));
            carMain.transform.SetParent(CarContainer.transform, false);
            carMain.transform.localScale = new Vector3(1, 1, 1);
            CarManager car = carMain.GetComponent<CarManager>();
            car.Init();
            car.SetAnimation(CarManager.CAR_ANI.RUNNING);
            gameObject.SetActive(true);
        }
    }
}
