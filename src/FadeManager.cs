/*
 * Fades fadeAlpha from 0 to 1 over interval, loads the scene, then fades it back to 0 over
 * interval, all in one coroutine. This runs on the single FadeManager that Instance creates on
 * first use and keeps across loads. While a fade runs, isFading makes further LoadScene calls do
 * nothing. Nothing here draws the value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// フェードしながらシーンを切り替えるスクリプト
/// 初めて使われた時に作られ、シーンをまたいで残る
/// </summary>
public class FadeManager : MonoBehaviour
{
    private static FadeManager instance;

    // フェードの不透明度(0で透明、1で真っ暗)
    public float fadeAlpha = 0f;
    private bool isFading = false;

    public static FadeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("FadeManager").AddComponent<FadeManager>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    /// <summary>intervalかけて暗くし、シーンを読み込んで、intervalかけて明るくする</summary>
    public void LoadScene(string scene, float interval)
    {
        if (isFading) return;
        StartCoroutine(TransScene(scene, interval));
    }

    private IEnumerator TransScene(string scene, float interval)
    {
        isFading = true;
        for (float time = 0f; time < interval; time += Time.deltaTime)
        {
            fadeAlpha = time / interval;
            yield return null;
        }
        fadeAlpha = 1f;

        SceneManager.LoadScene(scene);

        for (float time = 0f; time < interval; time += Time.deltaTime)
        {
            // Yielding before the update keeps the new scene's first frame fully dark.
            yield return null;
            fadeAlpha = 1f - time / interval;
        }
        fadeAlpha = 0f;
        isFading = false;
    }
}
