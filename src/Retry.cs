/*
 * R reloads the current stage and clears the damage total; Escape loads the Title scene. Both
 * first set timeScale back to 1, because a paused scale of 0 would carry over into the loaded
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Retry : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("r"))
        {

            if (Time.timeScale != 1.0f)//リトライするときにもどっておかないと再生されない
            {
                Time.timeScale = 1.0f;

            }

            PlayerHP.TotalDamage = 0;//被ダメリセット
            SceneManager.LoadScene(StageManager.NowStage);

        }
        if (Input.GetKeyDown("escape")) { if (Time.timeScale != 1.0f)
            {
                Time.timeScale = 1.0f;

            }
            SceneManager.LoadScene("Title");  }
    }
}
