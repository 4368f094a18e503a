/*
 * Runs one stage as a state machine held in CommonState.PlayState. loadGame reads the scene's
 * markers and spawns the car, and InitGame resets a run. GameUpdate then moves through INTRO
 * (camera), READY (pull to fill CommonState.Gauge), PLAY (the gauge burns as fuel while the car
 * moves and turns) and COMPLETE (score set). Trigger events from the car collect coins and tires
 * or end the run in a hole. Subclasses react only through the empty virtual hooks, which the loop
 * calls at fixed points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Game;
using SelvaTec.Game.UI;
using SelvaTec.Player;

namespace SelvaTec.Director {
    /// <summary>
    /// 스테이지 게임 루프: 인트로 카메라, 카운트다운, 당기기(READY), 주행(PLAY), 점수(COMPLETE), 버드뷰.
    /// 씬에서 찾는 것: "Start" (차 시작 위치, z 회전 = 차 방향), "Target" (자식 "SCORE_100", "SCORE_80",
    /// "SCORE_60", "SCORE_20": BoxCollider2D 링; 태그 "Distance" 면 거리 스테이지), "ParkZone" (BoxCollider2D,
    /// 출발 구역; Target 이 없으면 도착 구역), 카메라 앵커 "CamAnchor1".."CamAnchorN",
    /// 태그 "Tire", "Coin", "Hole", "Pit" (BoxCollider2D).
    /// </summary>
    public class GameBaseDirector : BaseDirector {

        #region 상수
        const float PULL = 0.25f;      // 화면 높이의 1/4 을 당기면 게이지 가득
        const float SPEED = 6f;        // 속도 능력 0 일 때 초당 거리, 1 이면 두 배
        const float FUEL_TIME = 2f;    // 연비 능력 0 일 때 가득 찬 게이지가 타는 시간(초), 1 이면 두 배
        const float TURN = 60f;        // 핸들링 능력 0 일 때 초당 회전 각도, 1 이면 두 배
        const int COIN = 10;           // 코인 하나
        /// <summary>
        /// Seconds the whole map stays on screen before the camera goes back.
        /// </summary>
        const float BIRD_VIEW_TIME = 3f;
        #endregion

        protected CarManager carManager;
        /// <summary>
        /// Count of Tire objects found at load; above zero makes the stage an ITEM stage.
        /// </summary>
        protected int COMPLETE_TIRE;
        protected int haveTire;
        protected CommonData.SCORE score;
        protected int PitCount;
        /// <summary>
        /// True while the intro camera runs; the INTRO branch does nothing until it is set.
        /// </summary>
        protected bool PlayCamDirector;

        CamDirector camDirector;
        /// <summary>
        /// World x, y of CamAnchor1..N in order, or null when the scene has none.
        /// </summary>
        float[][] anchors;
        /// <summary>
        /// The zone found at load, kept so InitGame can restore ParkZone to it.
        /// </summary>
        GameObject parkZone;
        /// <summary>
        /// Tires and coins together, so InitGame can reactivate every collected one.
        /// </summary>
        GameObject[] items;
        /// <summary>
        /// isPull: a press began in READY; isPulled: this press has filled some gauge, so
        /// CarPullReady fires once per press; isBirdView: pauses pull reading.
        /// </summary>
        bool isPull, isPulled, isBirdView;
        Vector3 pressPos;
        /// <summary>
        /// Car heading in degrees about z. It is the only heading source: forward(), setCar and
        /// carPlay all use it.
        /// </summary>
        float angle;
        /// <summary>
        /// Steering direction: 1 counterclockwise, -1 clockwise, 0 straight.
        /// </summary>
        int rotate;

        #region 로드
        /// <summary>
        /// 씬의 시작, 목표, 주차 구역, 앵커, 타이어, 코인, 구멍을 찾고 차를 시작 위치에 놓는다.
        /// </summary>
        protected void loadGame() {
            // A "Start" object is required, because the car's position and heading are read from
            // it below.
            startObj = GameObject.Find("Start");
            targetObj = GameObject.Find("Target");
            ParkZone = parkZone = GameObject.Find("ParkZone");
            List<float[]> anchorList = new List<float[]>();
            // Anchors must be numbered without gaps. The search stops at the first missing number,
            // so with CamAnchor1, CamAnchor2 and CamAnchor4 only the first two are used.
            for (GameObject a; (a = GameObject.Find("CamAnchor" + (anchorList.Count + 1))) != null;) {
                anchorList.Add(new float[] { a.transform.position.x, a.transform.position.y });
            }
            anchors = anchorList.Count == 0 ? null : anchorList.ToArray();
            GameObject[] tires = GameObject.FindGameObjectsWithTag("Tire");
            COMPLETE_TIRE = tires.Length;
            PitCount = GameObject.FindGameObjectsWithTag("Pit").Length;
            List<GameObject> all = new List<GameObject>(tires);
            all.AddRange(GameObject.FindGameObjectsWithTag("Coin"));
            items = all.ToArray();
            // 타임어택 > 타이어가 있으면 ITEM > Target 태그 "Distance" 면 DISTANCE > TARGET
            CommonState.StageType = CommonState.IsTimeAttack ? CommonData.STAGE_TYPE.TIMEATTACK
                : COMPLETE_TIRE > 0 ? CommonData.STAGE_TYPE.ITEM
                : targetObj != null && targetObj.CompareTag("Distance") ? CommonData.STAGE_TYPE.DISTANCE : CommonData.STAGE_TYPE.TARGET;
            // The angle must be set before setCar, which rotates the new car by it.
            angle = startObj.transform.eulerAngles.z;
            setCar(startObj.transform.position);
            // The hook runs after StageType is decided and the car exists.
            StageType();
        }

        /// <summary>
        /// 새로 고른 차로 바꾼다 (같은 자리, 같은 방향).
        /// </summary>
        protected void UpdateCar() {
            Transform old = carManager.transform;
            // Destroy takes effect at the end of the frame, so the old transform's position can
            // still be read next. The heading comes from the angle field.
            Destroy(old.gameObject);
            setCar(old.position);
        }

        private void setCar(Vector3 p) {
            string model = PlayerDataManager.Instance.CarModel;
            // Outside release builds, a test model other than NONE replaces the player's car.
            if (!CommonState.IsRelease && CommonState.TestCar != CommonData.CAR_MODEL.NONE) {
                model = CommonState.TestCar.ToString();
            }
            // The model name must match a prefab under Resources/Car.
            GameObject car = Instantiate(Resources.Load<GameObject>("Car/" + model));
            car.transform.position = p;
            car.transform.eulerAngles = new Vector3(0, 0, angle);
            carManager = car.GetComponent<CarManager>();
            // The car is initialized before its trigger event is hooked to this director.
            carManager.Init();
            carManager.OnTriggerEnterEvent += CarManager_OnTriggerEnterEvent;
        }
        #endregion

        #region 게임 초기화 / 재시작
        /// <summary>
        /// 점수, 타이어, 코인, 게이지, 아이템, 차 위치를 처음으로 되돌린다.
        /// </summary>
        protected void InitGame() {
            score = CommonData.SCORE.SCORE_0;
            haveTire = 0;
            gotCoin = 0;
            rotate = 0;
            isPull = false;
            CommonState.Gauge = 0;
            // Refreshes the gauge display so it shows the zeroed gauge.
            UpdateGauge();
            for (int i = 0; i < items.Length; i++) {
                items[i].SetActive(true);
            }
            // Undoes any change made to ParkZone during the last run.
            ParkZone = parkZone;
            carManager.transform.position = startObj.transform.position;
            angle = startObj.transform.eulerAngles.z;
            carManager.transform.eulerAngles = new Vector3(0, 0, angle);
            carManager.UnPause();
            carManager.SetAnimation(CarManager.CAR_ANI.IDLE);
            // The subclass hook runs last, after every value above has been reset.
            InitGameEvent();
        }

        /// <summary>
        /// 카운트다운을 거쳐 READY 로. true: 인트로 없이.
        /// </summary>
        protected void ReStart(bool skipIntro) {
            // The PlayState setter keeps the previous state for RollbackPlayState.
            CommonState.PlayState = CommonData.GAME_STATE.INTRO;
            if (skipIntro) {
                // These are the same three steps GameUpdate takes when the intro camera ends, so
                // both paths reach the countdown in the same way.
                cameraToStart();
                Game_IntroComplete();
                countManager.Play();
            } else {
                // With delay 0 the coroutine never yields, so the CamDirector is built before this
                // call returns.
                StartCamera(0f);
            }
        }

        protected override void CountComplete() {
            // From here carReady starts reading pulls each frame.
            CommonState.PlayState = CommonData.GAME_STATE.READY;
            Game_CountComplete();
        }
        #endregion

        #region 카메라
        /// <summary>
        /// delay 초 뒤 인트로 카메라 (앵커를 거쳐 시작 위치로).
        /// </summary>
        protected void StartCamera(float delay) {
            StartCoroutine(startCameraProc(delay));
        }

        private IEnumerator startCameraProc(float delay) {
            if (delay > 0) {
                yield return new WaitForSeconds(delay);
            }
            // Each intro builds a new CamDirector and subscribes hooks to its events.
            camDirector = new CamDirector(startObj, targetObj, mainCam, anchors);
            camDirector.OnHasAnchorEvent += HasAnchor;
            camDirector.OnLastMoveEvent += Game_IntroLast;
            camDirector.OnLastMoveCompleteEvent += AnchorMoveComplete;
            camDirector.Init();
            PlayCamDirector = true;
        }

        /// <summary>
        /// 인트로를 바로 끝낸다: 카메라는 시작 위치로, 다음 프레임에 인트로 완료.
        /// </summary>
        protected void CancelCameraIntro() {
            camDirector.Cancel();
            cameraToStart();
        }

        private void cameraToStart() {
            Vector3 s = startObj.transform.localPosition;
            // 거리 스테이지는 목표의 x (CamDirector 와 같음)
            setCameraPosition(CommonState.StageType == CommonData.STAGE_TYPE.DISTANCE ? targetObj.transform.localPosition.x : s.x, s.y);
            // Restores the play zoom, which the intro or the bird view may have changed.
            mainCam.orthographicSize = CommonState.CamSize;
        }

        protected void setCameraPosition(float x, float y) {
            mainCam.transform.position = new Vector3(x, y, mainCam.transform.position.z);
        }

        /// <summary>
        /// 결과를 보여줄 카메라 위치: 목표 (없으면 주차 구역).
        /// </summary>
        protected Vector3 CameraToScore() {
            Vector3 p = goal().transform.position;
            // Keeps the camera's own z, so only x and y follow the goal.
            return new Vector3(p.x, p.y, mainCam.transform.position.z);
        }

        /// <summary>
        /// 맵 전체 (CommonState.MapPosition, MapSize) 를 잠시 보여주고 돌아온다.
        /// </summary>
        protected void ShowBirdView() {
            StartCoroutine(birdViewProc());
        }

        private IEnumerator birdViewProc() {
            isBirdView = true;
            BirdViewStart();
            // The camera's position and zoom are saved here and put back when the wait ends.
            Vector3 p = mainCam.transform.position;
            float size = mainCam.orthographicSize;
            setCameraPosition(CommonState.MapPosition.x, CommonState.MapPosition.y);
            mainCam.orthographicSize = CommonState.MapSize;
            // Counts the real time of each frame, so the view lasts about BIRD_VIEW_TIME seconds
            // whatever the frame rate. BirdViewing runs once per frame.
            for (float t = 0; t < BIRD_VIEW_TIME; t += Time.deltaTime) {
                BirdViewing();
                yield return null;
            }
            mainCam.transform.position = p;
            mainCam.orthographicSize = size;
            // Pull reading in READY resumes from the next frame.
            isBirdView = false;
            BirdViewEnd();
        }
        #endregion

        #region 거리
        /// <summary>
        /// p 에서 목표 (없으면 주차 구역) 까지의 거리.
        /// </summary>
        protected float DistanceToGoal(Vector3 p) {
            // Only x and y count; z is dropped by the Vector2 conversion.
            return Vector2.Distance(p, goal().transform.position);
        }

        private GameObject goal() {
            return targetObj != null ? targetObj : parkZone;
        }
        #endregion

        #region 업데이트
        protected override void GameUpdate() {
            switch (CommonState.PlayState) {
                case CommonData.GAME_STATE.INTRO:
                    if (PlayCamDirector) {
                        Game_Intro();
                        // CamPlay advances the intro once per frame; a true result ends it and
                        // starts the countdown, whose end returns through CountComplete.
                        if (camDirector.CamPlay()) {
                            PlayCamDirector = false;
                            Game_IntroComplete();
                            countManager.Play();
                        }
                    }
                    break;
                case CommonData.GAME_STATE.READY:
                    // During the bird view, presses are not read, but Game_Ready still runs every
                    // frame.
                    if (!isBirdView) {
                        carReady();
                    }
                    Game_Ready();
                    break;
                case CommonData.GAME_STATE.PLAY:
                    carPlay();
                    Game_Play();
                    break;
                case CommonData.GAME_STATE.COMPLETE:
                    Game_Complete();
                    break;
            }
            // Runs every frame, in every state, including states with no case here.
            DirectorUpdate();
        }

        /// <summary>
        /// 누르고 차 뒤쪽으로 끌면 게이지가 찬다 (화면 픽셀). 놓으면 출발, 당기지 않았으면 취소.
        /// </summary>
        private void carReady() {
            Vector3 m = Input.mousePosition;
            // The press frame only records the start, so the gauge is first computed on the next
            // frame.
            if (Input.GetMouseButtonDown(0)) {
                pressPos = m;
                isPull = true;
                isPulled = false;
                return;
            }
            if (!isPull) {
                return;
            }
            // The drag from the press point is projected on the car's forward direction. Dragging
            // toward the car's back gives a positive pull: facing up (angle 0), pressing at y 800
            // and moving to y 500 gives 300 pixels.
            Vector3 d = pressPos - m, f = forward();
            float pull = d.x * f.x + d.y * f.y;
            // With a 1920-pixel screen the full pull is 480 pixels, so 300 pixels fills 62.5% of
            // MAX_GAUGE. A pull forward clamps to 0.
            CommonState.Gauge = Mathf.Clamp(pull * GaugeManager.MAX_GAUGE / (Screen.height * PULL), 0, GaugeManager.MAX_GAUGE);
            UpdateGauge();
            if (!isPulled && CommonState.Gauge > 0) {
                isPulled = true;
                CarPullReady();
            }
            // Release decides with this frame's gauge. Any gauge starts the run; a gauge that was
            // filled and pulled back to zero cancels.
            if (!Input.GetMouseButton(0)) {
                isPull = false;
                if (CommonState.Gauge > 0) {
                    CommonState.PlayState = CommonData.GAME_STATE.PLAY;
                    carManager.SetAnimation(CarManager.CAR_ANI.RUNNING);
                    CarPlayStart();
                } else if (isPulled) {
                    CarPullCancel();
                }
            }
        }

        /// <summary>
        /// 게이지를 연료로 달린다. 감속 구간 아래에서는 게이지에 비례해 느려지고, 다 타면 멈춘다.
        /// 멈춘 다음 프레임에 점수를 매긴다 (마지막 이동의 충돌이 반영된 뒤).
        /// </summary>
        private void carPlay() {
            // The frame that burns the last fuel only calls LastGauge. Scoring waits for this
            // check on a later frame.
            if (CommonState.Gauge <= 0) {
                carStop(standScore());
                return;
            }
            Transform t = carManager.transform;
            float dt = Time.deltaTime;
            // With handling 0.5 and rotate 1, the car turns 60 × 1.5 = 90 degrees a second
            // counterclockwise.
            angle += rotate * TURN * (1 + carManager.GetHandlingPer()) * dt;
            t.eulerAngles = new Vector3(0, 0, angle);
            // With speed ability 0 and a full gauge, the car moves 6 units a second. Below
            // DECELERATION_ZONE the speed scales down with the gauge, so half the zone gives 3.
            float speed = SPEED * (1 + carManager.GetSpeedPer()) * Mathf.Min(CommonState.Gauge / GaugeManager.DECELERATION_ZONE, 1f);
            t.position += forward() * speed * dt;
            // The gauge burns at a constant rate: with fuel 0, a full gauge lasts 2 seconds, and
            // fuel 1 doubles that. Max keeps it from going below 0.
            CommonState.Gauge = Mathf.Max(0, CommonState.Gauge - GaugeManager.MAX_GAUGE / (FUEL_TIME * (1 + carManager.GetFuelPer())) * dt);
            UpdateGauge();
            if (CommonState.Gauge <= 0) {
                LastGauge();
            }
            // The camera covers a fifth of the remaining gap each frame, so it trails the car.
            Vector3 c = Vector3.Lerp(mainCam.transform.position, t.position, 0.2f);
            setCameraPosition(c.x, c.y);
        }

        private Vector3 forward() {
            // Angle 0 faces up (0, 1) and 90 faces left (-1, 0), matching a counterclockwise z
            // rotation.
            return new Vector3(-Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad), 0);
        }

        /// <summary>
        /// 차가 선 곳: 목표 링 (SCORE_100..SCORE_20), 목표가 없으면 주차 구역 (SCORE_IN), 구덩이 (SCORE_RESTART), 그 밖 SCORE_0.
        /// </summary>
        private CommonData.SCORE standScore() {
            Vector2 p = carManager.transform.position;
            if (targetObj != null) {
                // Tries every enum value from SCORE_100 down to just above SCORE_0 as a child
                // name, skipping missing ones. The best ring holding the point wins when rings
                // nest.
                for (CommonData.SCORE s = CommonData.SCORE.SCORE_100; s > CommonData.SCORE.SCORE_0; s--) {
                    Transform ring = targetObj.transform.Find(s.ToString());
                    if (ring != null && ring.GetComponent<Collider2D>().OverlapPoint(p)) {
                        return s;
                    }
                }
            } else if (parkZone.GetComponent<Collider2D>().OverlapPoint(p)) {
                return CommonData.SCORE.SCORE_IN;
            }
            // Reached outside every ring, or outside the park zone; a pit under the car asks for a
            // restart.
            return carManager.GetPitZone() != null ? CommonData.SCORE.SCORE_RESTART : CommonData.SCORE.SCORE_0;
        }

        private void carStop(CommonData.SCORE s) {
            score = s;
            carManager.SetAnimation(CarManager.CAR_ANI.IDLE);
            // CarPlayEnd runs while PlayState is still PLAY; COMPLETE is set after it.
            CarPlayEnd();
            CommonState.PlayState = CommonData.GAME_STATE.COMPLETE;
        }

        /// <summary>
        /// 조종 버튼을 누르는 동안 회전 (LEFT 반시계).
        /// </summary>
        protected void UpdateCarRotate(ControllerManager.ROTATE r, bool isDown) {
            // Example: LEFT down sets 1 and RIGHT down sets -1. Releasing LEFT then keeps -1,
            // because only the held direction's release stops the turn.
            int d = r == ControllerManager.ROTATE.LEFT ? 1 : -1;
            if (isDown) {
                rotate = d;
            } else if (rotate == d) {
                rotate = 0;
            }
        }
        #endregion

        #region 충돌
        private void CarManager_OnTriggerEnterEvent(Collider2D other) {
            // Triggers count only while driving, so items touched in READY or after a stop are
            // ignored, and a hole cannot stop the car twice.
            if (CommonState.PlayState != CommonData.GAME_STATE.PLAY) {
                return;
            }
            GameObject go = other.gameObject;
            if (go.CompareTag("Coin")) {
                go.SetActive(false);
                // One coin gives 10, or 20 when the car doubles gold. The coin object is hidden
                // until InitGame brings it back.
                UpdateCoin(carManager.DoubleGold ? COIN * 2 : COIN);
            } else if (go.CompareTag("Tire")) {
                go.SetActive(false);
                haveTire++;
                TireAdded();
            } else if (go.CompareTag("Hole")) {
                // The hook runs before carStop, while PlayState is still PLAY.
                HoleEnter();
                carStop(CommonData.SCORE.SCORE_0);
            }
        }
        #endregion

        #region 하위 클래스 훅
        protected virtual void TireAdded() { }
        protected virtual void UpdateCoin(int c) { }
        /// <summary>
        /// Called after each change of CommonState.Gauge made here.
        /// </summary>
        protected virtual void UpdateGauge() { }
        protected virtual void InitGameEvent() { }
        protected virtual void HasAnchor() { }
        protected virtual void AnchorMoveComplete() { }
        protected virtual void Game_Intro() { }
        protected virtual void Game_IntroLast() { }
        protected virtual void Game_IntroComplete() { }
        protected virtual void Game_CountComplete() { }
        protected virtual void Game_Ready() { }
        protected virtual void Game_Play() { }
        protected virtual void Game_Complete() { }
        protected virtual void CarPullReady() { }
        protected virtual void CarPullCancel() { }
        protected virtual void CarPlayStart() { }
        protected virtual void CarPlayEnd() { }
        protected virtual void StageType() { }
        protected virtual void DirectorUpdate() { }
        protected virtual void BirdViewStart() { }
        protected virtual void BirdViewing() { }
        protected virtual void BirdViewEnd() { }
        protected virtual void HoleEnter() { }
        protected virtual void LastGauge() { }
        #endregion
    }
}
