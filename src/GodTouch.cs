/*
 * Gives one touch-style phase, position and delta API on every platform. On Android and iOS it
 * reads the first touch; elsewhere it builds the same phases from the left mouse button. The
 * static prebPosition is shared: GetPhase resets it on the press frame and GetDeltaPosition
 * advances it, so the first mouse delta of a drag is zero.
 */
using UnityEngine;

/// <summary>
/// 擬似タッチ情報取得
/// </summary>
public static class GodTouch
{
    /// <summary>
    /// 前回のポジション記録用
    /// </summary>
    static Vector3 prebPosition;


    /// <summary>
    /// 現在のタッチ情報を取得
    /// </summary>
    public static GodPhase GetPhase()
    {
        // The order matters here: Down wins on the press frame, every held frame is reported as
        // Moved (never Stationary), and Up is reached only on the release frame.
        if (IsEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                prebPosition = Input.mousePosition;
                return GodPhase.Began;
            }

            if (Input.GetMouseButton(0))
            {
                return GodPhase.Moved;
            }

            if (Input.GetMouseButtonUp(0))
            {
                return GodPhase.Ended;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                return (GodPhase)Input.GetTouch(0).phase;
            }
        }

        return GodPhase.None;
    }

    /// <summary>
    /// 現在のタッチ位置を取得
    /// </summary>
    public static Vector3 GetPosition()
    {
        if (IsEditor)
        {
            GodPhase phase = GetPhase();
            if (phase != GodPhase.None)
            {
                return Input.mousePosition;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                return Input.GetTouch(0).position;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 前回からのタッチ差分を取得
    /// </summary>
    public static Vector3 GetDeltaPosition()
    {
        if (IsEditor)
        {
            GodPhase phase = GetPhase();
            if (phase != GodPhase.None)
            {
                Vector3 currentPosition = Input.mousePosition;
                // Example: pressed at (100,200) and now at (110,205) gives a delta of (10,5), and
                // the next call measures from (110,205).
                Vector3 deltaPosition = currentPosition - prebPosition;
                prebPosition = currentPosition;
                return deltaPosition;
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                return Input.GetTouch(0).deltaPosition;
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Android実行フラグ
    /// </summary>
    private static readonly bool IsAndroid = Application.platform == RuntimePlatform.Android;
    /// <summary>
    /// iOS実行フラグ
    /// </summary>
    private static readonly bool IsIOS = Application.platform == RuntimePlatform.IPhonePlayer;
    /// <summary>
    /// Editor実行フラグ
    /// </summary>
    private static readonly bool IsEditor = !(IsAndroid || IsIOS);
}
