/*
 * Each frame this sets the Text to the label for StageManager.NowStage. Any other stage value
 * leaves the last text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageExplainer : MonoBehaviour
{
    void Update()
    {
        switch(StageManager.NowStage)
        {
            case "Stage1":
                GetComponent<Text>().text = "とい　１　なんいど★";
                break;
            case "Stage2":
                GetComponent<Text>().text = "とい　２　なんいど★★★";
                break;
            case "Stage3":
                GetComponent<Text>().text = "ステージ3";
                break;
        }
    }
}
