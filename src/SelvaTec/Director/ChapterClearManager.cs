using SelvaTec.Common;
using SelvaTec.Manager;
using SelvaTec.Sound;
using SelvaTec.StorageKey;
using UnityEngine;
using SelvaTec.Car;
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
        }
    }
}
