/*
 * Unity asset that stores card definitions as an array of card types, each owning its own card
 * array.
 */
using System;
using UnityEngine;

[Serializable]
public class CardData : ScriptableObject
{
    [Serializable]
    public struct Card
    {
        public int rarity;
        public float amount;
        public int dissolverType;
        public int dissolverAmount;
        public string imageText;
        public string Txt1;
        public string Txt2;
    }

    [Serializable]
    public struct CardType
    {
        public int totalTypes;
        public Card[] card;
    }

    /// <summary>
    /// Stored separately from the arrays; no code here derives it from CardTypes.
    /// </summary>
    public int cardCount;
    public CardType[] CardTypes;
}
