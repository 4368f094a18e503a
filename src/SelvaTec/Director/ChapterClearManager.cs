/*
 * Fills the chapter clear screen with a running car. It picks the car prefab from the stage style,
 * places it in the container, starts its animation and then shows the screen.
 */
using SelvaTec.Common;
using SelvaTec.Sound;
using UnityEngine;
using SelvaTec.Game;
using SelvaTec.Player;
using UnityEngine.UI;

namespace SelvaTec.Director
{
    public class ChapterClearManager : MonoBehaviour
    {  
        public GameObject CarContainer;
        public void Show(CommonData.STAGE_STYLE stageStyle)
        {
            // The stage style is used as a 1-based index, so style value 1 maps to entry 0.
            GameObject carMain = Instantiate(Resources.Load<GameObject>("Car/" + PlayerDataManager.CHAPTER_CAR[(int)stageStyle - 1]));
            // Passing false keeps the prefab's local transform under the container.
            carMain.transform.SetParent(CarContainer.transform, false);
            carMain.transform.localScale = new Vector3(1, 1, 1);
            CarManager car = carMain.GetComponent<CarManager>();
            car.Init();
            car.SetAnimation(CarManager.CAR_ANI.RUNNING);
            gameObject.SetActive(true);
        }
    }
}
