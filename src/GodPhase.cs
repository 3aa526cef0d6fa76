/// <summary>
/// 擬似タッチのフェーズ
/// TouchPhaseと同じ値を持ち、タッチがない時はNone
/// </summary>
public enum GodPhase
{
    None = -1,
    Began = 0,
    Moved = 1,
    Stationary = 2,
    Ended = 3,
    Canceled = 4
}
