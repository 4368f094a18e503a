/*
 * Sets up a driving scene when it starts by choosing which game controller prefab to load from the
 * current game mode, which outside release builds the inspector test mode can override. Before
 * loading that prefab it fills CommonState with the test car, stage name, overhead camera framing,
 * stage style and time-attack limits for the scene.
 */
using System;
using UnityEngine;
using SelvaTec.Common;
using UnityEngine.SceneManagement;

public class GameControlTower : MonoBehaviour {
    public TEST_MODE testMode;
    public string StageNameENG;
    public string StageNameKOR;
    public string StageNameJPN;
    public CommonData.STAGE_STYLE stageStyle;
    public CommonData.CAR_MODEL cm;
    public Camera birdViewCamera;

    [Header("타임어택 설정 : 초단위, 모두 0이 아니어야함")]
    [Header("별3개 시간은 별2개 시간보다 작아야함")]
    [Range(0, 600)]
    public int Star3Limit;
    [Header("별2개 시간은 별1개 시간보다 작아야함")]
    [Range(0, 600)]
    public int Star2Limit;
    [Header("별1개 시간은 별3개, 별2개 시간보다 커야함")]
    [Range(0, 600)]
    public int Star1Limit;

    public bool Act = true;

    public enum TEST_MODE {
        NONE, STAGE, PRACTICE
    }

    // Use this for initialization
    void Start() {
        // When Act is false, no state is written and no controller is loaded.
        if (Act)
        {
            Destroy(GameObject.Find("Main Camera"));
            string controllerPath = "GameController/GameControl";
            if (!CommonState.IsRelease)
            {
                // NONE matches no case, so CommonState.Game keeps its current value.
                switch (testMode)
                {
                    case TEST_MODE.PRACTICE:
                        CommonState.Game = CommonData.GAME.PRACTICE;
                        break;
                    case TEST_MODE.STAGE:
                        CommonState.Game = CommonData.GAME.GAME;
                        break;
                }
            }
            switch (CommonState.Game)
            {
                case CommonData.GAME.PRACTICE:
                    controllerPath = "GameController/PracticeGameControl";
                    break;
                case CommonData.GAME.GAME:
                    controllerPath = "GameController/GameControl";
                    break;
                case CommonData.GAME.MULTI:
                    controllerPath = "GameController/MultiGameControl";
                    break;
            }
            if (!controllerPath.Equals(string.Empty))
            {
                if (!CommonState.IsRelease)
                {
                    CommonState.TestCar = cm;
                }
                string sceneName = SceneManager.GetActiveScene().name;
                // Scene names containing "Stage" take their name from CommonStage; other scenes
                // use the inspector name for the current language, falling back to English.
                if (sceneName.IndexOf("Stage") != -1)
                {
                    CommonState.StageName = CommonStage.Instance.StageName(sceneName);
                }
                else
                {
                    CommonState.StageName = StageNameENG;
                    switch (CommonLanguage.Language)
                    {
                        case CommonData.Language.KOR:
                            CommonState.StageName = StageNameKOR;
                            break;
                        case CommonData.Language.JPN:
                            CommonState.StageName = StageNameJPN;
                            break;
                    }
                }

                CommonState.MapPosition = birdViewCamera.transform.position;
                CommonState.MapSize = birdViewCamera.orthographicSize;
                CommonState.StageStyle = stageStyle;


                // Reset first so values from an earlier stage do not carry over when the limits
                // below are invalid.
                CommonState.IsTimeAttack = false;
                CommonState.Star3TimeLimit = 0;
                CommonState.Star2TimeLimit = 0;
                CommonState.TotalTime = 0;

                // The limits are stored as margins below the Star1 total, for example 60, 90 and
                // 120 give Star3TimeLimit 60, Star2TimeLimit 30 and TotalTime 120. Any zero or
                // misordered value leaves time attack off.
                if (Star3Limit != 0 && Star2Limit != 0 && Star1Limit != 0 &&
                    Star2Limit > Star3Limit && Star1Limit > Star2Limit)
                {
                    CommonState.IsTimeAttack = true;
                    CommonState.Star3TimeLimit = Star1Limit - Star3Limit;
                    CommonState.Star2TimeLimit = Star1Limit - Star2Limit;
                    CommonState.TotalTime = Star1Limit;
                }

                // The controller is created last, after CommonState holds every value set above.
                Instantiate((GameObject)Resources.Load(controllerPath));
            }
        }
    }
}
