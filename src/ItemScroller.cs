/*
 * Turns a horizontal ScrollRect into a paged carousel. Init measures the width, builds one snap
 * position per page of children in selectedInventoryPanel and shows or hides the left and right
 * guides; a drag records where the panel started, releasing picks a target page, and Update eases
 * the panel toward it each frame while refreshing the guides. Init must run before ShowPage or any
 * drag, since Start does nothing and scrollPositions is null until then.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollRect))]
public class ItemScroller : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {
    public int paddingAndSpacing = 10;

    public Transform selectedInventoryPanel;

    public GameObject leftGuid;
    public GameObject rightGuid;
    private int columnCount = 1;
    
    List<Vector3> scrollPositions;  // 스크롤될 때 정렬빙법을 설정하는 position값들

    ScrollRect scrollRect;  // 해당오브젝트의 스크롤을 관리하는 클래스
    Vector3 lerpTarget;
    bool isLerping;
    float scrollWidth;
    RectTransform childRect;

    Vector3 startDrag;
    bool isInit;

	void Start(){}

    public void Init(){
        

        scrollWidth = (transform as RectTransform).sizeDelta.x;
        
        scrollRect = gameObject.GetComponent<ScrollRect>();
        
        // With inertia off the panel stops where the finger lifts, and only the easing in Update
        // moves it afterwards.
        scrollRect.inertia = false;
        isLerping = false;
        scrollPositions = new List<Vector3>();
        CalculateChildren();
        
        childRect = transform.GetChild(0) as RectTransform;
        (selectedInventoryPanel as RectTransform).position.Set(0, 0, 0);
        
        setGuide();

        isInit = true;
    }

    void setGuide(){

        int index = FindCurrentPageIndex();
        
        if(index == 0){
            leftGuid.SetActive(false);
        }else{
            leftGuid.SetActive(true);
        }

        if(index == scrollPositions.Count-1){
            rightGuid.SetActive(false);
        }else{
            rightGuid.SetActive(true);
        }

    }
    void CalculateChildren()
    {
        scrollPositions.Clear();
        if (selectedInventoryPanel.childCount > 0)
        {
            // Example: 7 children give 7 pages with one column, or CeilToInt(7/3f) = 3 pages with
            // three.
            int pageCount = Mathf.CeilToInt(selectedInventoryPanel.childCount / (float)columnCount);
            for (int i = 0; i < pageCount; i++)
            {
                int paddingS = paddingAndSpacing;
                if (i == 0)
                {
                    paddingS = paddingAndSpacing;
                }

                // Page i sits at x = -i * (width + spacing); with width 600 and spacing 10, page 2
                // is at -1220, so later pages are reached by moving the panel left.
                scrollPositions.Add(new Vector3((i * -(scrollWidth+paddingS)), 0, 0));
            }    
            
        }
    }

    void Update()
    {
        if(isInit){
            if (isLerping)
            {
                // The factor 7 * deltaTime closes that share of the remaining gap each frame,
                // about 12% at 60 fps, so the motion eases out.
                selectedInventoryPanel.localPosition = Vector3.Lerp(selectedInventoryPanel.localPosition, lerpTarget, 7f * Time.deltaTime);
                if (Vector3.Distance(selectedInventoryPanel.localPosition, lerpTarget) < 0.1f)
                {
                    isLerping = false;
                }
            }

            setGuide();
        }
    }

    public void ShowPage(int pageIndex){
        if(pageIndex < scrollPositions.Count){
            selectedInventoryPanel.localPosition = scrollPositions[pageIndex];
            setGuide();
        }
    }

    Vector3 FindClosestFrom(){
        
        Vector3 closest = Vector3.zero;
        float distance = Mathf.Infinity;

        foreach (Vector3 position in scrollPositions)
        {
            Vector3 p = position;
            if (Vector3.Distance(selectedInventoryPanel.localPosition, p) < distance)
            {
                distance = Vector3.Distance(selectedInventoryPanel.localPosition, p);
                closest = p;
            }
        }

        return closest; 
    }

    /// <summary>
    /// Nearest page to the drag start, or -1 with no pages; the strict comparison keeps the lower
    /// index on a tie.
    /// </summary>
    int FindPageIndex(){

        float distance = Mathf.Infinity;

        var pageIndex = -1;
        for(var i = 0; i < scrollPositions.Count; i++){
            Vector3 p = scrollPositions[i];
            if (Vector3.Distance(startDrag, p) < distance)
            {
                distance = Vector3.Distance(startDrag, p);
                pageIndex = i;
            }
        }

        return pageIndex;
    }


    int FindCurrentPageIndex()
    {
        float distance = Mathf.Infinity;

        var pageIndex = -1;
        for (var i = 0; i < scrollPositions.Count; i++)
        {
            Vector3 p = scrollPositions[i];
            if (Vector3.Distance(selectedInventoryPanel.localPosition, p) < distance)
            {
                distance = Vector3.Distance(selectedInventoryPanel.localPosition, p);
                pageIndex = i;
            }
        }

        return pageIndex;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        this.startDrag = selectedInventoryPanel.localPosition;
    }

    public void OnDrag(PointerEventData data)
    {
        isLerping = false;
        setGuide();
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (scrollRect.horizontal)
        {
            Vector3 delta = startDrag - selectedInventoryPanel.localPosition;
            float dist = delta.magnitude;
            // normDelta is read only when dist exceeds 200, so a release without movement never
            // uses this zero-length division.
            Vector3 normDelta = delta / dist;
            int pageIndex = FindPageIndex();

            // Over 200 units the target moves one page from the start page, forward when the panel
            // moved left and back otherwise, clamped to the ends; shorter drags snap back. Example
            // with width 600, spacing 10: starting on page 1 at -610 and releasing at -900 gives
            // delta.x 290, so page 2 is chosen.
            if (dist > 200)
            {
                if (normDelta.x > 0)
                {
                    pageIndex++;
                    if (pageIndex >= scrollPositions.Count)
                    {
                        pageIndex = scrollPositions.Count-1;
                    }
                }
                else
                {
                    pageIndex--;
                    if (pageIndex < 0)
                    {
                        pageIndex = 0;
                    }
                }
            }
            
            lerpTarget = scrollPositions[pageIndex];
            isLerping = true;
        }
    }
}
