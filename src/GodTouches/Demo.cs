/*
 * Moves a Transform with the pointer reported by GodTouch and snaps it back on release, but does
 * nothing while the referenced ClickLongPressDrag reports it is running. Began stores the resting
 * position, each Moved frame copies the raw screen position into Move.position, and Ended restores
 * the stored position.
 */
using UnityEngine;

namespace GodTouches
{
    public class Demo : MonoBehaviour
    {
        public Transform Move;
        public ClickLongPressDrag ClickLongPressDrag;

        Vector3 startPos;

        void Start()
        {
            startPos = Move.position;
        }

        void Update()
        {
            if (ClickLongPressDrag.IsRunning) return;

            var currentPhase = GodTouch.GetPhase();
            switch (currentPhase)
            {
                case GodPhase.None:
                    
                    break;
                case GodPhase.Began:
                    startPos = Move.position;
                    break;
                case GodPhase.Moved:
                    Move.position = GodTouch.GetPosition();
                    break;
                case GodPhase.Stationary:
                    break;
                case GodPhase.Ended:
                    Move.position = startPos;
                    break;
                case GodPhase.Canceled:
                    break;
            }
        }
    }
}
