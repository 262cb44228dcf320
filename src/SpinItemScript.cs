using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// スピン用PackCard
/// </summary>
public class SpinItemScript : MonoBehaviour
{
    /// <summary>PackCard本体画像</summary>
    public Image PackCardimages;
    /// <summary>PackCard本体</summary>
    public GameObject PackCardObj;
    /// <summary>テーブル本体</summary>
    public GameObject TableObj;
    /// <summary>LocationImage</summary>
    public Image LocationImage;
    /// <summary>テーブル</summary>
    public Image TableImage;
    /// <summary>ペドル画像</summary>
    public Image PaddleImage;
    /// <summary>ペドル画像ダミー</summary>
    public Image PaddleImageMask;
    /// <summary>コイン</summary>
    public Image CoinsImage;
    /// <summary>枚数表示BGimage</summary>
    public Image RarityImage;
    /// <summary>PackCard名前表示背景</summary>
    public Image PackCardTitleTextBG;
    /// <summary>PackCard名前テキスト</summary>
    public Text PackCardTitleText;
    /// <summary>枚数テキスト</summary>
    public Text QuantityText;
    /// <summary>枚数表示BG</summary>
    public GameObject QuantityBG;
    /// <summary>便利Scoutカード"何か？"表示</summary>
    public GameObject BstCrdSubCtgryDsplyBG;
    /// <summary>表示テキスト</summary>
    public Text BstCrdSubCtgryTxt;
    /// <summary>表示テキスト</summary>
    public Text BstCrdSubCtgryValueTxt;
}
