/*
 * Tells a click, a long press and a drag apart for a press that begins on this object, whose
 * position and scale are in the raw screen units that Demo uses, and logs which one it saw.
 * IsRunning is true from that press until its release, so Demo leaves the pointer alone meanwhile.
 */
using UnityEngine;

namespace GodTouches
{
    public class ClickLongPressDrag : MonoBehaviour
    {
        const float LongPressSeconds = 0.5f;
        const float DragDistance = 10f;

        public bool IsRunning { get; private set; }

        Vector3 startPos;
        float pressTime;
        bool isLongPress, isDrag;

        void Update()
        {
            var phase = GodTouch.GetPhase();
            if (phase == GodPhase.Began)
            {
                startPos = GodTouch.GetPosition();
                IsRunning = IsOnObject(startPos);
                pressTime = 0f;
                isLongPress = isDrag = false;
                return;
            }
            if (!IsRunning) return;

            if (phase == GodPhase.Moved)
            {
                pressTime += Time.deltaTime;
                Vector3 pos = GodTouch.GetPosition();
                if (!isDrag && !isLongPress && Mathf.Abs(pos.x - startPos.x) + Mathf.Abs(pos.y - startPos.y) > DragDistance)
                {
                    isDrag = true;
                    Debug.Log("Drag");
                }
                else if (!isDrag && !isLongPress && pressTime >= LongPressSeconds)
                {
                    isLongPress = true;
                    Debug.Log("LongPress");
                }
            }
            else if (phase == GodPhase.Ended)
            {
                if (!isDrag && !isLongPress) Debug.Log("Click");
                IsRunning = false;
            }
        }

        bool IsOnObject(Vector3 pos)
        {
            Vector3 center = transform.position;
            Vector3 size = transform.localScale;
            return Mathf.Abs(pos.x - center.x) <= size.x / 2 && Mathf.Abs(pos.y - center.y) <= size.y / 2;
        }
    }
}
