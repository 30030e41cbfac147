/*
 * Fades into the scene named Scene1 over 2.0 seconds through FadeManager.Instance.
 */
using UnityEngine;

public class FadeSample : MonoBehaviour
{
    /// <summary>
    /// ここの引数を変えるとシーンを変更してフェードします
    /// </summary>
    public void FadeScene()
    {

        FadeManager.Instance.LoadScene("Scene1", 2.0f);
    }
}
