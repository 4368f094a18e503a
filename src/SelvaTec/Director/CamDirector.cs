/*
 * Moves and zooms a camera frame by frame through optional anchor points to a final spot. The
 * caller builds it with start, target, camera and anchors, calls Init to set the first target,
 * then calls CamPlay every frame until it returns true. While heading to anchors, the camera zooms
 * toward CommonState.CamSize + 5.4 and OnHasAnchorEvent fires once. setLastMove picks the final
 * point and raises OnLastMoveEvent, after which the zoom eases back to CommonState.CamSize. Cancel
 * skips any remaining anchors and starts the final move.
 */
using UnityEngine;
using SelvaTec.Common;

namespace SelvaTec.Director {
	public class CamDirector {

		#region 델리게이트
		public delegate void CamDirectorDelegate();

		/// <summary>
		/// 마지막으로 달리기 모드일 때 시작할 때
		/// </summary>
		public event CamDirectorDelegate OnLastMoveEvent;

		/// <summary>
		/// 마지막으로 달리기 모드가 끌날 때
		/// </summary>
		public event CamDirectorDelegate OnLastMoveCompleteEvent;

		/// <summary>
		/// 앵커가 있을 때
		/// </summary>
		public event CamDirectorDelegate OnHasAnchorEvent;
		#endregion

		#region 내부 변수
		/// <summary>
		/// 현재 이동할 앵커 번호
		/// </summary>
		private int anchorIndex;
		#endregion

		#region 이동 대상 오브젝트
		/// <summary>
		/// 이동 시작할 위치
		/// </summary>
		private GameObject start;

		/// <summary>
		/// 이동 할 위치
		/// </summary>
		private GameObject target;

		/// <summary>
		/// 카메라 오브젝트
		/// </summary>
		private Camera cam;

		/// <summary>
		/// 이동 위치 앵커
		/// </summary>
		private float[][] anchorPosition;
		#endregion

		#region 이동
		private Vector3 targetPos;

		private bool isLast;

		private bool anchorStart;
		private bool hasAnchor;

		private bool camZoomOut;
		#endregion

		#region 생성자
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="startObj">시작 오브젝트</param>
		/// <param name="targetObj">도착 오브젝트</param>
		/// <param name="camObj">카메라 오브젝트</param>
		/// <param name="anchorList">사이에 이동할 앵커 리스트</param>
		public CamDirector(GameObject startObj, GameObject targetObj, Camera camObj, float[][] anchorList) {
			start = startObj;
			target = targetObj;
			cam = camObj;
			anchorPosition = anchorList;
		}
		#endregion
		#region 초기화
		public void Init() {
			anchorIndex = 0;
			isLast = false;
			// A non-null list must have at least one [x, y] entry, because entry 0 is read at
			// once; z keeps the camera's value.
			if (anchorPosition != null) {
				Debug.Log("앵커가 있음.");
				anchorStart = true;
				hasAnchor = true;
				targetPos = new Vector3(anchorPosition[0][0], anchorPosition[0][1], cam.transform.localPosition.z);
			} else {
				// With no anchors, OnLastMoveEvent fires inside Init, so handlers must be attached
				// before calling it.
				setLastMove();
			}
		}

		public bool HasAnchor {
			get {
				return hasAnchor;
			}
		}

		public void Cancel() {
			// Setting camZoomOut makes the final move ease the zoom back to CamSize even when the
			// zoom-out had not finished.
			camZoomOut = true;
			setLastMove();
		}
		#endregion
		#region 실행
		/// <summary>
		/// CamDirector 실행
		/// </summary>
		public bool CamPlay() {
			bool isComplete = false;
			if (!isLast) {
				if (!camZoomOut) {
					// The factor 5 × deltaTime closes about 8% of the remaining gap per frame at
					// 60 fps; once the size reaches 14.5 it snaps to 15.
					float size = Mathf.Lerp(cam.orthographicSize, CommonState.CamSize + 5.4f, 5f * Time.deltaTime);
					cam.orthographicSize = size;
					if (size >= 14.5f) {
						cam.orthographicSize = 15f;
						camZoomOut = true;
					}
				}
				if (anchorStart) {
					if (OnHasAnchorEvent != null) {
						OnHasAnchorEvent();
					}
					anchorStart = false;
				}
			} else {
				
				if (camZoomOut) {
					float size = Mathf.Lerp(cam.orthographicSize, CommonState.CamSize, 5f * Time.deltaTime);
					cam.orthographicSize = size;
					if (size <= CommonState.CamSize + 0.1f) {
						cam.orthographicSize = CommonState.CamSize;
						camZoomOut = false;
					}
				}
			}

			Vector3 pos = Vector3.Lerp(cam.transform.position, targetPos, 5f * Time.deltaTime);
			cam.transform.position = new Vector3(pos.x, pos.y, cam.transform.position.z);
			// Arrival means within 0.1 units; this either finishes the run or moves on to the next
			// anchor.
			if (Vector3.Distance(pos, targetPos) < 0.1f) {
				if (isLast) {
					// OnLastMoveCompleteEvent fires only for paths that had anchors; hasAnchor is
					// cleared afterwards.
					if (hasAnchor && OnLastMoveCompleteEvent != null) {
						OnLastMoveCompleteEvent();
					}
					isComplete = true;
					hasAnchor = false;
				} else {
					if (anchorPosition != null) {
						anchorIndex++;
						// After the last anchor, the target switches to the final spot.
						if (anchorIndex >= anchorPosition.Length) {
							setLastMove();
						} else {
							targetPos = new Vector3(anchorPosition[anchorIndex][0], anchorPosition[anchorIndex][1], cam.transform.localPosition.z);
						}
					} else {
						setLastMove();
					}
				}
			}
			return isComplete;
		}
		#endregion

		#region 마지막으로 이동
		private void setLastMove() {
			float posX = start.transform.localPosition.x;
			// DISTANCE stages end over the target's x and other stages over the start's x; y
			// always comes from the start object.
			if (CommonState.StageType == CommonData.STAGE_TYPE.DISTANCE) {
				posX = target.transform.localPosition.x;
			}
			targetPos = new Vector3(posX, start.transform.localPosition.y, cam.transform.localPosition.z);
			isLast = true;
			if (OnLastMoveEvent != null) {
				OnLastMoveEvent();
			}
		}
		#endregion


	}
}
