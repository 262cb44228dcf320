/*
 * Holds the player's serialisable paddle, table and location choices. The copy constructor copies
 * every field, and since all of them are ints or floats the copy can change without affecting its
 * source.
 */
using System;

using UnityEngine;
using Object = System.Object;

[System.Serializable]
public class UserSelectionDetails
{
    // Paddle design groups, the values of SelectedDesignHeaderIndex.
    public enum DesignType { PaddleShape, PaddleColor, PaddleSticker, PremiumPaddle }
    public int SelectedDesignHeaderIndex;
    public int MtrlIndx;
    public int MtrlRbrIndx;
    public int RktShpIndx;
    public int PdlStkrIndx;
    public int premiumTierIndex;
    public int premiumPaddleIndex;
    public float TexOffsetX;
    public float TexOffsetY;
    public float TexTiling;
    public int TblIndx;
    public int LctnIndx;
    public UserSelectionDetails()
    {

    }
    /// <summary>
    /// Passing null throws a NullReferenceException on the first field read.
    /// </summary>
    public UserSelectionDetails(UserSelectionDetails data)
    {
        SelectedDesignHeaderIndex = data.SelectedDesignHeaderIndex;

        MtrlIndx = data.MtrlIndx;
        MtrlRbrIndx = data.MtrlRbrIndx;
        RktShpIndx = data.RktShpIndx;
        PdlStkrIndx = data.PdlStkrIndx;

        premiumTierIndex = data.premiumTierIndex;
        premiumPaddleIndex = data.premiumPaddleIndex;
        TexOffsetX = data.TexOffsetX;
        TexOffsetY = data.TexOffsetY;
        TexTiling = data.TexTiling;

        TblIndx = data.TblIndx;
        LctnIndx = data.LctnIndx;
    }
}
