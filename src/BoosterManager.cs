/*
 * Turns queued booster cards into live card components during a match. Cards wait in the static
 * activeCards list, which outlives any one BoosterManager. ActivateBoostCard walks that list and
 * adds the matching Card component to this GameObject for each entry. It shows the card on the
 * gameplay screen, sends analytics events and calls Init with refHolder, the bundle of scene
 * references that Awake copies from the inspector fields. It then starts the expiry timer on the
 * matching entry in the score manager's selected-card list and empties the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoosterManager : MonoBehaviour
{	

	/// <summary>
	/// Per-card state passed by value: categoryID picks the Card subclass in ActivateBoostCard, and
	/// subID indexes that category's config entry. Because this is a struct, code that changes an
	/// entry held in a list must copy it out, edit the copy and store it back.
	/// </summary>
	[System.Serializable]
	public struct BoosterCard
	{
		public int categoryID;
		public int subID;
		public int countAvail;
		public int usage;
		public bool runBoostTimer;
		public bool isActivated;
        public int dissolverType;
        public int dissolverAmount;
        public bool isFired;
        public bool isTimeExpired;
        /// <summary>
        /// Field-by-field copy; every field is a value type, so the new card shares nothing with
        /// the source.
        /// </summary>
        public BoosterCard(BoosterCard card)
        {
            this.categoryID = card.categoryID;
            this.subID = card.subID;
            this.countAvail = card.countAvail;
            this.usage = card.usage;
            this.runBoostTimer = card.runBoostTimer;
            this.isActivated = card.isActivated;
            this.dissolverType = card.dissolverType;
            this.dissolverAmount = card.dissolverAmount;
            this.isFired = card.isFired;
            this.isTimeExpired = card.isTimeExpired;
        }

    }

	/// <summary>
	/// Scene references handed to each Card through Init in one value, so a card component can
	/// reach the score, ball, mutator, ring, tower, pool, shadow and result-screen objects.
	/// </summary>
	[System.Serializable]
	public struct References
	{
		public ScoreManager scoreManager;
		public BallController ballController;
		public MutatorManager mutatorManager;
		public RingSpawner ringSpawner;
		public TowerSpawner towerSpawner;
        public PoolManager pooler;
        public GameObject shadow;
        public ResultScreen resultscreen;

    }


	public GameplayScreen gamePlayScreen;
    public ScoreManager scoreManager;
    public BallController ballController;
    public MutatorManager mutatorManager;
    public RingSpawner ringSpawner;
    public TowerSpawner towerSpawner;
    public PoolManager pooler;
    public GameObject shadow;
	public ResultScreen resultscreen;
	/// <summary>
	/// Static queue of cards waiting to be activated. It is shared by all BoosterManager instances
	/// and keeps its contents across scene loads, and ActivateBoostCard replaces it with an empty
	/// list after each run.
	/// </summary>
	public static List<BoosterCard> activeCards;
	/// <summary>
	/// Filled in Awake from the inspector fields above and passed to every card's Init; its members
	/// are null until Awake has run.
	/// </summary>
	public BoosterManager.References refHolder;
	void Awake()
	{
		refHolder.scoreManager = scoreManager;
		refHolder.ballController = ballController;
        refHolder.mutatorManager = mutatorManager;
        refHolder.ringSpawner = ringSpawner;
        refHolder.towerSpawner = towerSpawner;
        refHolder.pooler = pooler;
        refHolder.shadow = shadow;
        refHolder.resultscreen = resultscreen;
        // The list is only created when none exists, so cards queued before this Awake are kept.
        if (activeCards == null)
		{
			activeCards = new List<BoosterCard>();
		}
	}

/// <summary>
/// Every queued categoryID must be one of the cases below, 0 to 10, because card is used after the
/// switch. Each queued entry gets its own new component, so two queued cards of one category add
/// two components.
/// </summary>
public void ActivateBoostCard(){

        if (activeCards == null) {
            activeCards = new List<BoosterCard>();
        }

        Card card = null;
	foreach (BoosterCard b in activeCards) {
		// The case labels are not in numeric order, so go by the label, not its position, when
		// adding or changing a category.
		switch (b.categoryID) {
		case 0:
				card = gameObject.AddComponent<PointLead>();
				gamePlayScreen.DisplayBoosterCard (b.categoryID, "POINT LEAD", b.subID);
					// Each card sends one label to three analytics calls, and only while tracking
					// is on.
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "Point", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "Point");
						AnalyticsManager.instance.logEvent("BoostCard", "Point", ProgressManager.instance.data.playerID);
					}
				break;
			case 2:
				card = gameObject.AddComponent<SpinAddOn> ();
				gamePlayScreen.DisplayBoosterCard (b.categoryID, "SPIN ADD-ON", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "Spin", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "Spin");
						AnalyticsManager.instance.logEvent("BoostCard", "Spin", ProgressManager.instance.data.playerID);
					}
					break;
            case 1:
                card = gameObject.AddComponent<SpeedUp>();
                gamePlayScreen.DisplayBoosterCard(b.categoryID, "SPEED UP", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "Speed", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "Speed");
						AnalyticsManager.instance.logEvent("BoostCard", "Speed", ProgressManager.instance.data.playerID);
					}
					break;
			case 3:
				card = gameObject.AddComponent<MutatorShield>();
				gamePlayScreen.DisplayBoosterCard(b.categoryID, "MUTATOR SHIELD", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "Shield", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "Shield");
						AnalyticsManager.instance.logEvent("BoostCard", "Shield", ProgressManager.instance.data.playerID);
					}
					break;
			case 4:
				card = gameObject.AddComponent<Ringer>();
				gamePlayScreen.DisplayBoosterCard(b.categoryID, "RINGER", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "Ringer", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "Ringer");
						AnalyticsManager.instance.logEvent("BoostCard", "Ringer", ProgressManager.instance.data.playerID);
					}
					break;
            case 5:
                card = gameObject.AddComponent<InvinciBall>();
                gamePlayScreen.DisplayBoosterCard(b.categoryID, "INVINCI-BALL", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "Invinciball", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "Invinciball");
						AnalyticsManager.instance.logEvent("BoostCard", "Invinciball", ProgressManager.instance.data.playerID);
					}
					break;
            case 8:
                card = gameObject.AddComponent<CoinDrop>();
                gamePlayScreen.DisplayBoosterCard(b.categoryID, "COIN DROP", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "CoinD", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "CoinD");
						AnalyticsManager.instance.logEvent("BoostCard", "CoinD", ProgressManager.instance.data.playerID);
					}
					break;
			case 9:
				card = gameObject.AddComponent<CoinJackpot>();
				gamePlayScreen.DisplayBoosterCard(b.categoryID, "COIN JACKPOT", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "CoinJ", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "CoinJ");
						AnalyticsManager.instance.logEvent("BoostCard", "CoinJ", ProgressManager.instance.data.playerID);
					}
					break;
			case 10:
				card = gameObject.AddComponent<XPJackpot>();
				gamePlayScreen.DisplayBoosterCard(b.categoryID, "XP JACKPOT", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "XPJ", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "XPJ");
						AnalyticsManager.instance.logEvent("BoostCard", "XPJ", ProgressManager.instance.data.playerID);
					}
					break;
			case 6:
				card = gameObject.AddComponent<TableExpander>();
				gamePlayScreen.DisplayBoosterCard(b.categoryID, "TABLE EXPANDER", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "TE", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "TE");
						AnalyticsManager.instance.logEvent("BoostCard", "TE", ProgressManager.instance.data.playerID);
					}
					break;
			case 7:
				card = gameObject.AddComponent<NetMagnet>();
					gamePlayScreen.DisplayBoosterCard (b.categoryID, "NET MAGNET", b.subID);
					if(AnalyticsManager.instance.track) {
						GoogleUA.gua.sendEventHit("BoostCard", "NM", null, -1);
						AnalyticsManager.instance.FlurryEvent("BoostCard/" + "NM");
						AnalyticsManager.instance.logEvent("BoostCard", "NM", ProgressManager.instance.data.playerID);
					}
				break;
		}
            // The Contains check keeps each category at most once in the player's progress list.
            if (!ProgressManager.instance.data.plyrUsdBstCrds.Contains(b.categoryID)) {
                ProgressManager.instance.data.plyrUsdBstCrds.Add(b.categoryID);//updating the data to progress manger to get the card has been used atleast once
            }

            // b and refHolder are structs, so Init receives copies of them.
            card.Init (b, refHolder);
			// Both flags are set for every activated card, so a single activation marks the match
			// as having used a boost card.
			refHolder.scoreManager.isBoostCardActivatedInMatch = true;
            refHolder.scoreManager.matchData.BoostCardUsed = true;

            // Looks for the first selected entry of this category whose timer is required and not
            // yet running. Entries that already run a timer are passed over, so a second card of
            // the same category starts the next entry's timer.
            for (int i = 0; i < scoreManager.userSelectedBoostCards.Count; i++) {
                if (scoreManager.userSelectedBoostCards[i].categoryID == b.categoryID) {
                    // Tutorial mode forces a timer for every category; in other modes the score
                    // manager decides by category and sub-type.
                    if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial || scoreManager.isTimerRequired(b.categoryID,b.subID)) {                       
                        if (!scoreManager.userSelectedBoostCards[i].runBoostTimer) {
                            // Tutorial cards, of any kind, last 20; Rings, Mutators and Friendly last 30; other
                            // modes take a lifetime from the match point value.
                            if (GameManager.instance.gameMode == GameManager.GameMode.Tutorial) {
                                scoreManager.boostCardExpireTime[i] = 20;
                            } else {
                                scoreManager.boostCardExpireTime[i] = 30;
                                if (GameManager.instance.gameMode != GameManager.GameMode.Rings && GameManager.instance.gameMode != GameManager.GameMode.Mutators && GameManager.instance.gameMode != GameManager.GameMode.Friendly) {
                                    // The lifetime comes from the table slot that GameManager
                                    // picks for the current point value.
                                    scoreManager.boostCardExpireTime[i] = CONTROLLER.BOOSTCARD_POINT_BASED_LIFE_TIME[GameManager.instance.getPointIndex(GameManager.instance.PointVal)];
                                }
                            }

                            // userSelectedBoostCards holds structs, so the entry is copied,
                            // changed and written back; assigning runBoostTimer through the list
                            // indexer directly would not compile.
                            BoosterCard sampleCard = scoreManager.userSelectedBoostCards[i];
                            sampleCard.runBoostTimer = true;
                            // On a resumed game the saved expiry flag is kept rather than reset.
                            if (!scoreManager.isResumedGame) {
                                sampleCard.isTimeExpired = false;
                            }
                            scoreManager.userSelectedBoostCards[i] = sampleCard;
                            // The logo slot is chosen by the selected-card index i, not by the
                            // category.
                            gamePlayScreen.enableBoostCardLogo(false, i);
                            // Stops after starting one timer, so each activated card starts at
                            // most one.
                            break;
                        }                       
                    }
                }
            }
        }
	// Replacing the list empties the queue, so each card activates once; a later call with nothing
	// queued adds no components.
	activeCards = new List<BoosterCard>();

	}
}
