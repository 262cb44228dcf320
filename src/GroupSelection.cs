/*
 * Highlights one element of a group of UI images: every Image in groupArray is first reset to the
 * unselected sprite or color, and only then does the chosen one get the selected sprite or color.
 * The chosen element can be passed as a Button, as an Image, or as an index into groupArray.
 */
using UnityEngine;
using UnityEngine.UI;
public class GroupSelection : MonoBehaviour
{
    public Image[] groupArray;
    public Sprite selectedSprite;
    public Sprite unSelectedSprite;
    public Color selectedColor;
    public Color unSelectedColor;
    public bool isPremiumTabSelection;
    public Sprite redSprite;
    public void OnSelection(Button selection)
    {
        for(int i=0;i<groupArray.Length;i++)
        {
            groupArray[i].sprite = unSelectedSprite;
        }
        selection.GetComponent<Image>().sprite = selectedSprite;
    }

    public void OnSelectionColor(Image selection)
    {
        for(int i=0;i<groupArray.Length;i++)
        {
            groupArray[i].color = unSelectedColor;
        }
        selection.color = selectedColor;
    }

    public void OnSelectionImage(Image selection)
    {
        for (int i = 0; i < groupArray.Length; i++)
        {
            groupArray[i].sprite = unSelectedSprite;
        }
        selection.sprite = selectedSprite;
        if (isPremiumTabSelection) {
            // With isPremiumTabSelection set, the last entry always ends up with redSprite, even
            // when it is the one that was just selected.
            groupArray[groupArray.Length - 1].sprite = redSprite;
        }
    }

    public void ManualSelectionColor(int index) {
        for(int i=0;i<groupArray.Length;i++)
        {
            groupArray[i].color = unSelectedColor;
        }
        // index must lie in 0..groupArray.Length-1; otherwise the access throws after every item
        // has already been reset to the unselected color.
        groupArray[index].color = selectedColor;
    }

    public void ManualSelectionSprite(int index) {
        for (int i = 0; i < groupArray.Length; i++) {
            groupArray[i].sprite = unSelectedSprite;
        }
        groupArray[index].sprite = selectedSprite;
    }
}
