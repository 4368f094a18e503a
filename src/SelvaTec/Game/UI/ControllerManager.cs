/*
 * Turns pointer down and up presses on a left and a right button into OnDownEvent and OnUpEvent
 * calls that carry a ROTATE direction. The two private flags make presses mutually exclusive:
 * while one side is held, a down on the other side is ignored. Up events are raised whatever the
 * flags say. SetController hides every object in controller for DISTANCE stages and shows them
 * otherwise, while SetVisible toggles this component's own GameObject.
 */
using UnityEngine;

namespace SelvaTec.Game.UI
{
    public class ControllerManager : MonoBehaviour
    {
        #region variable
        public GameObject[] controller;

        bool pushLeft = false; // 왼쪽을 누르지 못하게 막는 변수
        bool pushRight = false; // 오른쪽을 누르지 못하게 막는 변수
        #endregion

        #region events 
        public delegate void ControllerManagerPushDelegate(ROTATE r);
        public event ControllerManagerPushDelegate OnDownEvent;
        public event ControllerManagerPushDelegate OnUpEvent;
        #endregion

        #region enum variable
        public enum ROTATE
        {
            LEFT,
            RIGHT
        }
        #endregion

        #region left
        /// <summary>
        /// 왼쪽버튼 PointerDown 이벤트
        /// </summary>
        public void OnLeftDown()
        {
            // A left press is ignored while pushRight is set, so only one direction can be held at
            // a time.
            if (!pushRight)
            {
                pushLeft = true;
                onDown(ROTATE.LEFT);
            }
        }
        /// <summary>
        /// 왼쪽버튼 PointerUp 이벤트
        /// </summary>
        public void OnLeftUp()
        {
            // Up is raised even when the matching down was ignored, so a listener can receive an
            // up for a direction it never saw go down.
            pushLeft = false;
            onUp(ROTATE.LEFT);
        }
        #endregion

        #region right
        /// <summary>
        /// 오른쪽버튼 PointerDown 이벤트
        /// </summary>
        public void OnRightDown()
        {
            if (!pushLeft)
            {
                pushRight = true;
                onDown(ROTATE.RIGHT);
            }
        }
        /// <summary>
        /// 오른쪽버튼 PointerUp 이벤트
        /// </summary>
        public void OnRightUp()
        {
            pushRight = false;
            onUp(ROTATE.RIGHT);
        }
        #endregion

        void onDown(ROTATE r)
        {
            if (OnDownEvent != null) OnDownEvent(r);
        }

        void onUp(ROTATE r)
        {
            if (OnUpEvent != null) OnUpEvent(r);
        }


        /// <summary>
        /// 버튼 컨트롤 셋팅
        /// </summary>
        public void SetController()
        {
            // Example: a DISTANCE stage makes visible false and every controller entry is
            // deactivated; any other stage type activates them all.
            bool visible = true;

            if (SelvaTec.Common.CommonState.StageType == Common.CommonData.STAGE_TYPE.DISTANCE)
                visible = false;

            for (int i = 0; i < controller.Length; i++)
            {
                controller[i].SetActive(visible);
            }
        }

        public void SetVisible(bool isShow)
        {
            gameObject.SetActive(isShow);
        }
    }
}
