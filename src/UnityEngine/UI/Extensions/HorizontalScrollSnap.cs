/*
 * Snaps a horizontal ScrollRect to the nearest child when a drag ends, and scales each child's
 * first child by its horizontal distance from the scroll view's position.
 */
namespace UnityEngine.UI.Extensions
{
    using UnityEngine.EventSystems;
    using System.Collections.Generic;

    [AddComponentMenu("UI/Extensions/Horizontal Scroll Snap"), RequireComponent(typeof(ScrollRect))]
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        public int NumOfItem;
        public bool isMoving;
        public int nearItem;
        private ScrollRect scrolRect;
        private List<Vector2> postions;
        private RectTransform contentRect;
        private float delta, target;
        public float Speed = 1;
        public int Leng = 200;

        private void Start()
        {
            scrolRect = GetComponent<ScrollRect>();
            // One less than the child count, so with five children the stops are 0, 0.25, 0.5,
            // 0.75 and 1; a single child makes this zero, with no step between stops.
            NumOfItem = scrolRect.content.childCount - 1;
            contentRect = scrolRect.content;
            postions = new List<Vector2>();

            // Records the content's local position at each stop except the last, position 1.
            for (int i = 0; i < NumOfItem; i++)
            {
                scrolRect.horizontalNormalizedPosition = (float)i / NumOfItem;
                postions.Add(contentRect.localPosition);
            }
            scrolRect.horizontalNormalizedPosition = 0;
            // Normalized spacing between stops: with NumOfItem 4 it is 0.25.
            delta = NumOfItem > 0 ? 1f / NumOfItem : 0;
            ScaleItem();
        }

        private void Update()
        {
            if (isMoving)
            {
                // Moves a fraction of the remaining gap each frame, so it nears the target without
                // a final snap; isMoving stays true until the next drag begins.
                scrolRect.horizontalNormalizedPosition = Mathf.Lerp(scrolRect.horizontalNormalizedPosition, target, Time.deltaTime * Speed);
                ScaleItem();
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            isMoving = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            ScaleItem();

        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isMoving = true;
            // Rounds to the nearest stop: a position of 0.6 with NumOfItem 4 gives 2.4, so item 2
            // and a target of 0.5.
            nearItem = Mathf.RoundToInt(scrolRect.horizontalNormalizedPosition * NumOfItem);
            nearItem = Mathf.Clamp(nearItem, 0, NumOfItem);

            target = nearItem * delta;

        }

        private void ScaleItem()
        {
            foreach (RectTransform item in scrolRect.content)
            {
                float dis = scrolRect.transform.position.x - item.position.x;
                dis = Mathf.Abs(dis);
                dis = Mathf.Min(dis, Leng);
                // Scale falls linearly with distance and stops at 0.5: with Leng 200, 50 units
                // gives 0.75, and 150 units or more gives 0.5.
                dis = 1 - dis / Leng;
                dis = Mathf.Max(dis, 0.5f);

                item.transform.GetChild(0).localScale = new Vector3(dis, dis, 1);
            }
        }
    }
}
