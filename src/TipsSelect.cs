/*
 * Shows one tip, picked at random from the fixed Tips list, on the assigned Text when the object
 * starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TipsSelect : MonoBehaviour
{
    [SerializeField]
    private Text Tipstext;
    string[] Tips= {
        "ボスのこうげきは　うちけすことができるぞ！",
        "しゅうちゅうしているときは　ずっとむてき！",
        "ゲームは　いちにちいちじかん！",
        "ジャンプは　おしたながさできょりがかわる！",
        "しゅじんこうの　なまえは「みなみの　ひいか」",
        "ステージ2を　くりあすると　つぎのすてーじへ……？",
        "ステージ１のボスはすうがく、2のボスはえいごのせんせいです、いちおう……",
        "しゅじんこうは　＊＊＊マチに　すむ　13さいのちゅうがくせい",
        "「ピリカ　ノンノ」とはアイヌごで　うつくしいはな　といういみです",
        "ほんとうは　じかんはとまっていない　すごい　しゅうちゅうしてるだけ",
        "e,t,r を おしながら なんいどを かえると……？"
        };
    // Start is called before the first frame update
    void Start()
    {
        // The int overload of Random.Range excludes its upper bound, so n runs from 0 to 10 for
        // these 11 tips.
        int n = Random.Range(0, Tips.Count());
        Tipstext.text = Tips[n];
    }
}
