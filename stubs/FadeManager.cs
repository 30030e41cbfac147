// Replacement of the outside scene-fade helper that Boss1, Boss3 and FadeSample call: the one
// FadeManager of the scene fades out over the interval, then loads the scene. Nothing is drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour
{
    private static FadeManager instance;
    private float fadeAlpha;

    /// <summary>Made on first use in each scene.</summary>
    public static FadeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("FadeManager").AddComponent<FadeManager>();
            }
            return instance;
        }
    }

    /// <summary>Fades out over interval seconds of game time, then loads the scene.</summary>
    public void LoadScene(string scene, float interval)
    {
        StartCoroutine(Fade(scene, interval));
    }

    private IEnumerator Fade(string scene, float interval)
    {
        float time = 0;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Clamp(time / interval, 0, 1);
            time += Time.deltaTime;
            yield return null;
        }
        fadeAlpha = 1;
        SceneManager.LoadScene(scene);
    }
}
