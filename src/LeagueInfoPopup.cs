/*
 * Fills a table of twelve coin amounts in three groups of four. Each group uses one feeIndex and
 * setTypeIndex runs from 0 to 3 within it. Whether entry fees or rewards are shown depends on
 * AmountTypeIndex. League and Exhibition matches take their values from GameManager. Other modes
 * compute them from LData, and only the entry fee there is scaled by a mode multiplier.
 */
using UnityEngine;
using UnityEngine.UI;
public class LeagueInfoPopup : Popup {


	public Text infoText;
	public Text[] CoinAmountText= new Text[12];
	private int AmountTypeIndex;
	private int HardModeChoice;
	/// <summary>
	/// Fills the table with difficulty choice 1 when the popup is first created.
	/// </summary>
	private void Awake(){
		OnClick (1);
	}
	public void OnClick(int choice){
		HardModeChoice = choice;

		//calculate fee and set displayed amounts
		int feeIndex=0;
		int setTypeIndex=0;

        // Applies only to the non-league entry fee. For example, a fee of 10 with FeeMulti 1.5 in
        // Championship gives ceil(15) * 9 = 135.
        int bonusMultiFactor = 1;
        if (GameManager.instance.gameMode == GameManager.GameMode.Championship)
        {
            bonusMultiFactor = 9;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Blitz)
        {
            bonusMultiFactor = 19;
        }
        else if (GameManager.instance.gameMode == GameManager.GameMode.Knockout)
        {
            bonusMultiFactor = 4;
        }
		else if (GameManager.instance.gameMode == GameManager.GameMode.WorldTour)
		{
			bonusMultiFactor = 21;
		}

		for(int i=0;i<12;i++){
			if (GameManager.instance.isLeagueMatch() || GameManager.instance.gameMode == GameManager.GameMode.Exhibition ){
				if(AmountTypeIndex == 0){
					CoinAmountText[i].text=GameManager.instance.getEntryFee(HardModeChoice, getSetVal(feeIndex), setTypeIndex).ToString();

				}
				else if(AmountTypeIndex==1){	
					CoinAmountText[i].text=GameManager.instance.getReward(HardModeChoice, getSetVal(feeIndex), setTypeIndex).ToString() ;
				}
			}
			else{

                if (AmountTypeIndex == 0)
                {
                    CoinAmountText[i].text = ((Mathf.CeilToInt((GameManager.instance.LData.arcadeFeeType[feeIndex].EntryFee * GameManager.instance.LData.FeeMulti[setTypeIndex]))) * bonusMultiFactor).ToString();
                }
				else if(AmountTypeIndex==1){	
					CoinAmountText[i].text=Mathf.RoundToInt(GameManager.instance.LData.arcadeFeeType[feeIndex].RewardPerSet*(GameManager.instance.LData.SetRewardSetMulti[feeIndex]+ GameManager.instance.LData.SetRewardMulti[setTypeIndex])).ToString() ;
				}
			}
			
			setTypeIndex=setTypeIndex+1;

			// After every fourth cell, moves on to the next fee group and restarts the set index.
			// The info text is written only while rewards are shown.
			if((i+1)%4==0){

                if (AmountTypeIndex != 0)
                {
					infoText.text = "Play and win online to get a BONUS of <b>" + GameManager.instance.getOnlineBonus(HardModeChoice, 0, 0).ToString() + " COINS.</b> \n Get reward coins for winning each set. You get one reward pack for match victory.";
				}

                feeIndex=feeIndex+1;
				setTypeIndex=0;
			}
		}
	}
	/// <summary>
	/// Maps the fee group to the set value passed to GameManager: 5 for SevenSet, 7 for NineSet and
	/// 3 otherwise.
	/// </summary>
	int getSetVal(int setIndex){
		int setVal=3;
		if(setIndex==(int)Constants.LeagueSets.SevenSet){
			setVal=5;
		}
		else if(setIndex==(int)Constants.LeagueSets.NineSet){
			setVal=7;
		}		
		return setVal;
	}
	/// <summary>
	/// Switches between fees (0) and rewards (1) and redraws with the current difficulty choice.
	/// </summary>
	public void AmountType(int index){
		AmountTypeIndex=index;
		OnClick(HardModeChoice);
	}

	public override void CloseButton(){
		GameManager.PopUpinstance.HidePopup(PopupManager.PopupName.LeagueInfoPopup);

	}

}
