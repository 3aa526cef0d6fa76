using System.Collections.Generic;

// プレイヤーのセーブデータクラス
public class PlayData : SavableSingleton<PlayData>
{
	// プレイヤー名
	public string playerName = string.Empty;
	// 経験値
	public int experience;
	// ステージリスト
	public List<Stage> stages = new List<Stage>();

	// ステージ情報
	public struct Stage
	{
		// 難易度
		private int level;
		// ステージ番号
		private int stage;
		// 星数
		private int star;
	}
}
