/*
 * Lazily loads one instance of T from PlayerPrefs as LitJson text, and Save writes it back. The
 * key is T's full type name, so each derived type has its own slot; PlayData, for example, saves
 * under "PlayData". Reset deletes the slot and drops the cached instance, so the next Instance
 * call starts from new T().
 */
using LitJson;
using System;
using UnityEngine;

/// <summary>
/// プレイヤーのプレイ情報を扱うスクリプト
/// セーブおよびロードの機能を実装
/// </summary>
/// <typeparam name="T">プレイデータ</typeparam>
public abstract class SavableSingleton<T>
    where T : SavableSingleton<T>, new()
{
    // プレイヤーの情報
    private static T instance;

    /// <summary>
    /// プレイデータのインスタンスを返す
    /// </summary>
    public static T Instance
    {
        get
        {
            // インスタンスが見つからなければセーブデータをロードしてインスタンスを返す
            if (instance == null)
            {
                // These converters let fields round-trip through JSON: floats are written as
                // doubles and read back as floats, ints are read into long fields, and decimals
                // are stored as strings. They are registered again each time the instance is
                // rebuilt.
                JsonMapper.RegisterExporter((float obj, JsonWriter writer) => writer.Write(Convert.ToDouble(obj)));
                JsonMapper.RegisterExporter((decimal obj, JsonWriter writer) => writer.Write(Convert.ToString(obj)));
                JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
                JsonMapper.RegisterImporter<int, long>(Convert.ToInt64);
                JsonMapper.RegisterImporter<string, decimal>(Convert.ToDecimal);

                var json = PlayerPrefs.GetString(GetSaveKey());

                // セーブデータが存在すればインスタンスにロードしたデータを入れる
                if (json.Length > 0)
                {
                    instance = JsonMapper.ToObject<T>(json);
                }
                else
                {
                    // セーブデータが無い場合新規でプレイデータを作成
                    instance = new T();
                }

            }

            return instance;
        }
    }

    /// <summary>
    /// プレイデータをセーブ
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString(GetSaveKey(), JsonMapper.ToJson(this));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// プレイデータをリセット
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteKey(GetSaveKey());
        instance = null;
    }

    /// <summary>
    /// セーブデータのキーを返す
    /// セーブデータのキーはクラスの名前になる
    /// </summary>
    private static string GetSaveKey()
    {
        return typeof(T).FullName;
    }
}
