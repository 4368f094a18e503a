/*
 * Turns the children of the "Contents" child into a horizontal carousel of ShopCarItem entries
 * that snaps to one item at a time. Init keeps each child whose car name is not in multiReward and
 * hides the rest. For each kept item it stores the content offset that brings that item to the
 * carousel's origin, and the item list and offset list share indices. Update polls the left mouse
 * button: a press on a collider tagged ScrollContent starts a drag, moving slides the content, and
 * release picks a target item, eases toward it and raises OnCarSelectedEvent. Init runs once, from
 * Start or an earlier call, before the other methods are used.
 */
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Shop.UI;
using SelvaTec.Common;

public class ScrollViewManager : MonoBehaviour
{
	public delegate void ScrollViewManagerDelegate(System.Object obj);
	public event ScrollViewManagerDelegate OnCarSelectedEvent;
	private GameObject contentView;

	private Vector3 startPos;
	private Vector3 downContentPos;
	private Vector3 scrollTarget;
	/// <summary>
	/// -1 means spacing is read from the scene layout; any other value re-lays the kept items at
	/// that spacing.
	/// </summary>
	public float contentDistance = -1;
	/// <summary>
	/// Parallel to itemPos: index i in both lists refers to the same item.
	/// </summary>
	private List<ShopCarItem> itemList;
	private List<Vector3> itemPos;
	private bool scroll = false;
	private float scrollTime;
	private bool isInit = false;
	private bool isPushed = false;
	private bool isEnabled = true;

	private float lastMoveTime;
	private Vector3 lastMovePoint;
	private float moveDistance;
	private float inertialVelocity;

	public delegate void ScrollPositionDelegate(Vector3 p);
	public event ScrollPositionDelegate OnScrollEvent;

	private List<string> multiReward = new List<string>{
		"Car10", "Car19", "Car32",
	};

	// Use this for initialization
	void Start()
	{
		Init();
	}

	public void Init()
	{
		if(!isInit)
		{
			contentView = transform.Find("Contents").gameObject;
			
			itemList = new List<ShopCarItem>();
			itemPos = new List<Vector3>();
			float offset = 0;

			for (int i = 0, nLen = contentView.transform.childCount; i < nLen; i++)
			{
				GameObject slideItem = contentView.transform.GetChild(i).gameObject;
				ShopCarItem item = slideItem.GetComponent<ShopCarItem>();
				if(!IsMultiReward(item.CarName))
				{
					itemList.Add(item);
					if(contentDistance == -1)
					{
						// Storing the negated x gives the content offset that brings the item to x
						// 0. For example, items laid at 0, 2 and 4 give offsets 0, -2 and -4.
						itemPos.Add(new Vector3(-slideItem.transform.localPosition.x, slideItem.transform.localPosition.y, slideItem.transform.localPosition.z));
					}
					else
					{
						slideItem.transform.localPosition = new Vector3(offset, 0, slideItem.transform.localPosition.z);
						itemPos.Add(new Vector3(-slideItem.transform.localPosition.x, slideItem.transform.localPosition.y, slideItem.transform.localPosition.z));
						offset += contentDistance;
					}
				}
				else
				{
					slideItem.SetActive(false);
				}
				
			}
			if(contentDistance == -1 && itemPos.Count >= 2)
			{
				// Spacing comes from the first two kept items; with fewer than two it stays -1.
				contentDistance = Vector3.Distance(itemPos[0], itemPos[1]);
			}
			isInit = true;
		}
	}

	/// <summary>
	/// 보상으로 주는 차들인지 체크
	/// </summary>
	bool IsMultiReward(string car)
	{
		return multiReward.Contains(car);
		
	}
	public List<ShopCarItem> ItemList{
		get{
			return itemList;
		}
	}

	/// <summary>
	/// Passing false blocks new presses and drags; a release then only ends the current drag.
	/// </summary>
	public void Scroll(bool isScroll)
	{
		isEnabled = isScroll;
	}

	public void ScrollTo(int itemIndex)
	{
		if(itemIndex == -1)
			return;
		scrollTarget = new Vector3(itemPos[itemIndex].x, 0, 0);
		contentView.transform.localPosition = scrollTarget;
		// Only cars within four places of the target stay visible, so index 2 shows items 0
		// through 6.
		int first = itemIndex - 4;
		int last = itemIndex + 4;
		for(int i = 0, nLen = itemList.Count; i < nLen; i++)
		{
			ShopCarItem item = itemList[i];
			if(first <= i && i <= last)
			{
				item.SetCarVisible(true);
			}
			else
			{
				item.SetCarVisible(false);
			}
		}
	}
	/// <summary>
	/// Unlike ScrollTo, this only sets the target, and Update then eases toward it.
	/// </summary>
	public void ScrollToWithAni(int itemIndex)
	{
		if(itemIndex == -1)
			return;

		scrollTarget = new Vector3(itemPos[itemIndex].x, 0, 0);
		scroll = true;
	}

	// Update is called once per frame
	void Update()
	{
		mouseEvent();


		if (scroll)
		{
			// Each frame covers a tenth of the remaining distance, so the motion slows near the
			// target. It stops within 0.01, and that final frame raises no OnScrollEvent.
			Vector3 p = Vector3.Lerp(contentView.transform.localPosition, scrollTarget, 0.1f);
			contentView.transform.localPosition = p;
			if (Vector3.Distance(p, scrollTarget) < 0.01f)
			{
				scroll = false;
			}
			else
			{
				if (OnScrollEvent != null)
					OnScrollEvent(p);
			}
		}
	}

	public Vector3 ScrollPosition{
		get{
			return contentView.transform.localPosition;
		}
	}
	private void mouseEvent()
	{
		if (Input.GetMouseButtonDown(0))
		{
			inputSet(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{			
			inputRelease(Input.mousePosition);
		}

		// A non-zero startPos marks a drag in progress; inputRelease resets it to zero.
		if (startPos != Vector3.zero)
		{
			inputMove(Input.mousePosition);
		}
	}

	private void touchEvent()
	{

	}

	private void inputSet(Vector3 p)
	{
		if(!isEnabled || isPushed)
			return;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(p);
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider.gameObject.CompareTag("ScrollContent"))
			{
				scrollTime = Time.time;
				startPos = Input.mousePosition;
				downContentPos = contentView.transform.localPosition;
				isPushed = true;
			}
		}
	}

	private void inputMove(Vector3 p)
	{
		if(!isEnabled || !isPushed)
			return;

		Vector3 sp = Camera.main.ScreenToWorldPoint(startPos);
		Vector3 lp = Camera.main.ScreenToWorldPoint(p);
		Vector3 dragVector = sp - lp;
        Vector3 unitV;
        float dist = dragVector.magnitude;

        unitV = Vector3.Normalize(dragVector);

		// This equals the offset at press time plus the world-space x the pointer has moved. For
		// example, pressing at x 1 with the content at -2 and dragging to x 3 gives 0. A position
		// past 0 or past the last item's offset is ignored, and the content stays where it was.
		float nextPos = downContentPos.x + (-unitV.x) * dist;
		if (nextPos <= 0)
		{
			if (nextPos >= itemPos[itemPos.Count - 1].x)
			{
				if(dist > 0)
				{
					contentView.transform.localPosition = new Vector3(nextPos, 0, 0);
					if (OnScrollEvent != null)
						OnScrollEvent(contentView.transform.localPosition);
				}
				
			}
		}

		
		
		moveDistance = Vector3.Distance(p, lastMovePoint);
		// Flick speed is measured in screen pixels per second, scaled by 0.005 and signed by the
		// horizontal direction of the latest move. For example, 20 pixels in 0.02 s gives 5, or -5
		// when moving left.
		inertialVelocity = (moveDistance / (Time.time - lastMoveTime)) * 0.005f;

		lastMoveTime = Time.time;

		
		Vector3 moveDelta = p - lastMovePoint;
		float moveDeltaLength = moveDelta.magnitude;
		Vector3 moveDir;
		moveDir = Vector3.Normalize(moveDelta); 
		if(moveDir.x < 0)
		{
			inertialVelocity = -inertialVelocity;
		}

		lastMovePoint = p;
	}

	private void inputRelease(Vector3 p)
	{
		// A drag cut off by disabling the scroll ends here, so it does not go on after the release.
		if(!isEnabled)
		{
			isPushed = false;
			return;
		}

		if (isPushed)
		{
			int lastIndex = itemPos.Count - 1;
			scrollTime = Time.time - scrollTime;

			// A pointer held still for more than 0.2 s before release throws no inertia.
			if (Time.time - lastMoveTime > 0.2f)
			{
				inertialVelocity = 0;
			}

			float nextPos = contentView.transform.localPosition.x;
			if (inertialVelocity != 0)
			{
				nextPos = nextPos + inertialVelocity;
			}
			// Past either end, the target clamps to the first or last item; otherwise it is the
			// nearest offset. With offsets 0, -2 and -4, content at -2.7 plus inertia -0.5 gives
			// -3.2, whose nearest offset is -4 at index 2.
			int itemIndex = -1;
			if (nextPos > 1f)//처음 콘텐츠 시작 위치 보다 같거나 위에 있을 경우
			{
				itemIndex = 0;
				scrollTarget = new Vector3(0, 0, 0);
				scroll = true;
			}
			else if(nextPos < itemPos[lastIndex].x)//마지막 콘텐츠 시작 위치 보다 같거나 아래 있을 경우
			{				
				itemIndex = lastIndex;
				scrollTarget = new Vector3(itemPos[lastIndex].x, 0, 0);
				scroll = true;
			}
			else
			{
				Vector3 sp = Camera.main.ScreenToWorldPoint(startPos);
				Vector3 lp = Camera.main.ScreenToWorldPoint(p);
				Vector3 dragVector = sp - lp;
				Vector3 unitV;
				float dist = dragVector.magnitude;
				unitV = Vector3.Normalize(dragVector);
				int idx = FindCurrentItemIndex(nextPos);
				itemIndex = idx;
				scrollTarget = itemPos[idx];
				scroll = true;
			}
			// Clearing startPos stops inputMove from running on later frames.
			startPos = Vector3.zero;

			if(itemIndex != -1)
			{
				ShopCarItem item = itemList[itemIndex];
				// The item receives its index before listeners are given it.
				item.Index = itemIndex;
				if(OnCarSelectedEvent != null)
				{	
					OnCarSelectedEvent(item);
				}
			}
		}
		isPushed = false;
	}

	private int FindCurrentItemIndex(float x)
	{
		int curIndex = 0;
		float dist = Mathf.Infinity;

		// On a tie the earlier index is kept, because only a strictly smaller distance replaces
		// the choice.
		Vector3 cur = new Vector3(x, contentView.transform.localPosition.y, contentView.transform.localPosition.z);

		for (int i = 0, nLen = itemPos.Count; i < nLen; i++)
		{
			Vector3 p = itemPos[i];
			if (Vector3.Distance(cur, p) < dist)
			{
				dist = Vector3.Distance(cur, p);
				curIndex = i;
			}
		}

		return curIndex;
	}

	public float NearPositionByPer(int idx, Vector3 p)
	{
		float dist = Vector3.Distance(itemPos[idx],p);
		// The result is 1 at the item's offset, 0 one spacing away and negative beyond that. With
		// spacing 2, a point 0.5 away gives 0.75.
		float per = 1 - (dist/contentDistance);
		return per;

	}


}
