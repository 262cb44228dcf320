/*
 * Holds Inspector-assigned references to one pack card display's images, texts and objects. It has
 * no behaviour, so other scripts read and set these fields directly.
 */
using UnityEngine;
using UnityEngine.UI;
public class DisplayPackCardArrays : MonoBehaviour {
	public Image PackCardimages;
	public GameObject PackCardObj;
	public GameObject TableObj;
	public Image LocationImage;

	public Image TableImage;

	public Image PaddleImage;
	public Image PaddleImageMask;
	public Image CoinsImage;
	public Image RarityImage;
	public Image PackCardTitleTextBG; 

	public Text PackCardTitleText; 
	public Text QuantityText;
	public GameObject BstCrdSubCtgryDsplyBG;
	public Text BstCrdSubCtgryValueTxt;
	public Text BstCrdSubCtgryTxt;
}
