using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Game
{
    /// <summary>
    /// 차 프리팹 (Resources "Car/CarN", BoxCollider2D 와 함께): 카탈로그의 이름과 능력치, 애니메이션,
    /// 멈춤/재개, 서 있는 구덩이. GameBaseDirector 가 움직이고, 충돌은 OnTriggerEnterEvent 로 알린다.
    /// </summary>
    public class CarManager : MonoBehaviour
    {
        public enum CAR_ANI { IDLE, RUNNING }

        #region events
        public delegate void CarManagerTriggerDelegate(Collider2D other);
        public event CarManagerTriggerDelegate OnTriggerEnterEvent;
        #endregion

        public Animator carAni;

        public string CAR_NAME_ENG;
        public string CAR_NAME_KOR;
        public string CAR_NAME_JPN;
        public bool DoubleGold;
        public float DEFENSE;

        private CommonCarManager.Car car;
        private GameObject pitZone;

        /// <summary>
        /// 카탈로그에서 이 차 (오브젝트 이름에서 "(Clone)" 을 뺀 모델명) 의 줄을 읽는다.
        /// </summary>
        public void Init()
        {
            car = CommonCarManager.Instance.GetCar(name.Replace("(Clone)", string.Empty));
            CAR_NAME_ENG = car.Names[0];
            CAR_NAME_KOR = car.Names[1];
            CAR_NAME_JPN = car.Names[2];
            DoubleGold = car.DoubleGold;
            DEFENSE = car.Defense;
        }

        public string CarName { get { return car.Name; } }

        #region 능력치 (0..1)
        public float GetHandlingPer() { return car.Handling; }
        public float GetFuelPer() { return car.Fuel; }
        public float GetSpeedPer() { return car.Speed; }
        public float GetMagnetPer() { return car.Magnet; }
        #endregion

        public void SetAnimation(CAR_ANI ani)
        {
            carAni.Play(ani.ToString());
        }

        #region 멈춤
        public void Pause()
        {
            carAni.enabled = false;
        }

        public void UnPause()
        {
            carAni.enabled = true;
        }

        /// <summary>
        /// 시간 초과: 차가 선다.
        /// </summary>
        public void TimeOver()
        {
            SetAnimation(CAR_ANI.IDLE);
        }
        #endregion

        #region 구덩이
        /// <summary>
        /// 차가 서 있는 구덩이 (태그 "Pit"), 없으면 null.
        /// </summary>
        public GameObject GetPitZone()
        {
            return pitZone;
        }

        /// <summary>
        /// 구덩이에서 다시 당길 수 있게 한다 (READY).
        /// </summary>
        public void RunReady()
        {
            SetAnimation(CAR_ANI.IDLE);
            CommonState.PlayState = CommonData.GAME_STATE.READY;
        }
        #endregion

        #region 충돌
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Pit")) pitZone = other.gameObject;
            if (OnTriggerEnterEvent != null) OnTriggerEnterEvent(other);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject == pitZone) pitZone = null;
        }
        #endregion
    }
}
