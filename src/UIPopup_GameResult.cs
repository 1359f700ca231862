/*
 * Shows the end-of-match result. SetInfo takes a GameResultInfo and, from its result code, picks
 * the win or defeat banner, the button set, and whether a lose notice will follow. It then builds
 * the card or chest preview, places the played character in the UI, fills in the rank change, and
 * decides on the GIF share panel. Later handlers read the stored resultInfo and chestObject, so
 * SetInfo must run first. OnOpenChest and the ad callbacks grant a card (cardType > 0) or a chest
 * roll (chestNo > 0) and open a popup whose close leads to OnExit. OnExit returns the character to
 * its pool, closes the popup and ends play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;

public class UIPopup_GameResult : UIPopup
{
	[SerializeField]
	GameObject NoChest;
	[SerializeField]
	GameObject RewardChest;
	[SerializeField]
	GameObject goodsChest;
	[SerializeField]
	Image iconReward;
	[SerializeField]
	Text rewardRewardAmount;
	[SerializeField]
	Text rewardChestAmount;

	[SerializeField]
	GameObject win;
	[SerializeField]
	GameObject defeat;

	[SerializeField]
	GameObject buttonSkip;
	[SerializeField]
	GameObject buttonShowAds;
	[SerializeField]
	GameObject buttonOpen;
	[SerializeField]
	GameObject character;
	[SerializeField]
	GameObject loseNotification;
	[SerializeField]
	GameObject Ranking;
	[SerializeField]
	Text RankPrev;
	[SerializeField]
	Text RankNew;

	[SerializeField]
	GameObject ShareUI;
	[SerializeField]
	MegacoolGifPreview megacoolGifPreview;

	// 메인으로 돌아올 때 보여주는 상자
	[SerializeField]
	GameObject Main_ChestShop;
	[SerializeField]
	GameObject Main_ChestShopGoods;

	/// <summary>
	/// Set to 1 for result codes 0 and 1 and to 2 for codes 2 and 3. Both values play the same root
	/// animation in OnEnable; 0, before any SetInfo, plays none.
	/// </summary>
	int resultType = 0;

	GameResultInfo resultInfo;

	/// <summary>
	/// Character taken from NinjaList in SetInfo and handed back in OnExit.
	/// </summary>
	GameObject createNinja;
	/// <summary>
	/// Preview built under goodsChest in SetInfo. WaitClose clones it, hides it during the flight
	/// and shows it again.
	/// </summary>
	GameObject chestObject;
	bool showAdsFlag = false;
	/// <summary>
	/// SetInfo sets this for codes 0, 1 and 3. AccuireItem shows loseNotification only when it is
	/// true.
	/// </summary>
	bool showLoseNotification = false;
	/// <summary>
	/// Stays true after a recorded match so that OnEnable reopens the GIF preview. OnExit clears
	/// it.
	/// </summary>
	bool recordingFlag = false;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private void OnEnable()
	{
		if (resultType == 1)
			GetComponent<Animation>().Play("UI_Result_Root_01");
		else if (resultType == 2)
			GetComponent<Animation>().Play("UI_Result_Root_01");

		if (recordingFlag == true)
		{
			ShareUI.gameObject.SetActive(true);
			megacoolGifPreview.StartPreview(null);
			// The share panel stays hidden when the preview has no frames.
			if (megacoolGifPreview.GetNumberOfFrames() == 0)
			{
				ShareUI.gameObject.SetActive(false);
			}
		}
	}

	public void SetInfo(GameResultInfo resultInfo)
	{
		this.resultInfo = resultInfo;
		rewardRewardAmount.text = resultInfo.rewardAmount.ToString();
		// A reward type other than gem or gold leaves the previous icon sprite in place.
		if( resultInfo.rewardType == RewardType.gem)
		{
			iconReward.sprite = UIConfig.instance.gemIcon;
		}
		else if( resultInfo.rewardType == RewardType.gold)
		{
			iconReward.sprite = UIConfig.instance.goldIcon;
		}

		loseNotification.SetActive(false);
		showLoseNotification = false;

		// Codes 0 and 3 show defeat; 1 and 2 show win. Only code 2 swaps skip and ads for the open
		// button and leaves the lose notice off.
		if (resultInfo.result == 0)
		{
			resultType = 1;
			win.SetActive(false);
			defeat.SetActive(true);
			RewardChest.SetActive(true);
			NoChest.SetActive(false);

			buttonSkip.SetActive(true);
			buttonShowAds.SetActive(true);
			buttonOpen.SetActive(false);

			showLoseNotification = true;
		}
		else if( resultInfo.result == 1)
		{
			resultType = 1;
			win.SetActive(true);
			defeat.SetActive(false);
			RewardChest.SetActive(true);
			NoChest.SetActive(false);

			buttonSkip.SetActive(true);
			buttonShowAds.SetActive(true);
			buttonOpen.SetActive(false);

			showLoseNotification = true;
		}
		else if( resultInfo.result == 2)
		{
			resultType = 2;
			win.SetActive(true);
			defeat.SetActive(false);
			RewardChest.SetActive(true);
			NoChest.SetActive(false);
			
			buttonSkip.SetActive(false);
			buttonShowAds.SetActive(false);
			buttonOpen.SetActive(true);
		}
		else if( resultInfo.result == 3)
		{
			resultType = 2;
			win.SetActive(false);
			defeat.SetActive(true);
			RewardChest.SetActive(true);
			NoChest.SetActive(false);

            buttonSkip.SetActive(true);
			buttonShowAds.SetActive(true);
			buttonOpen.SetActive(false);

			showLoseNotification = true;
            
		}
        
		// A card takes precedence over a chest. cardType 1, 2 or 3 picks the character, weapon or
		// skill card component, at 0.7 scale with the card amount. Otherwise a chestNo above 0
		// shows the chest at full scale with the chest amount.
		if ( resultInfo.cardType > 0)
		{
			goodsChest.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

			// With a null chestGoods nothing is created, and chestObject keeps its earlier value.
			if(resultInfo.chestGoods != null )
			{
				chestObject = UIGoodsList.instance.SetGoodsItem(goodsChest, resultInfo.chestGoods);

				chestObject.SetActive(true);
				rewardChestAmount.text = "x" + resultInfo.cardAmount.ToString() ;
				if( resultInfo.cardType == 1)
				{
					chestObject.GetComponent<UICardCharacter>().SetInfo(resultInfo.cardNo);
				}
				else if( resultInfo.cardType == 2)
				{
					chestObject.GetComponent<UICardWeapon>().SetInfo(resultInfo.cardNo);
				}
				else if( resultInfo.cardType == 3)
				{
					chestObject.GetComponent<UICardSkill>().SetInfo(resultInfo.cardNo);
				}
			}
		}
		else if (resultInfo.chestNo > 0)
		{
			goodsChest.transform.localScale = Vector3.one;

            if(resultInfo.chestGoods != null )
			{
				chestObject = UIGoodsList.instance.SetGoodsItem(goodsChest, resultInfo.chestGoods);

				chestObject.SetActive(true);
				rewardChestAmount.text = "x" + resultInfo.chestAmount.ToString() ;
			}
		}

		UIManager.instance.ShowGoldGem(true);

		// The world-space character is scaled by 150. Each sprite moves to the UI layer and the
		// "ui" sorting layer, 10 orders above its own value, so it renders with the popup.
		createNinja = NinjaList.instance.GetNinja(resultInfo.characterNo);
		createNinja.transform.SetParent(character.transform);
		createNinja.transform.localPosition = Vector3.zero;
		createNinja.transform.localScale = new Vector3(150, 150, 1);
		createNinja.GetComponent<Animation>().enabled = true;
		createNinja.GetComponent<NinjaAnimation>().Play(0);

		SpriteRenderer[] sprites = createNinja.GetComponentsInChildren<SpriteRenderer>();

		for( int i=0; i<sprites.Length; ++i)
		{
			sprites[i].sortingOrder += 10;
			sprites[i].gameObject.layer = LayerMask.NameToLayer("UI");
			sprites[i].sortingLayerID = SortingLayer.NameToID("ui");
		}

		Ranking.SetActive(false);
		// Ranking appears only outside 1-on-1 mode and only when the result carries rank data.
		if(GameManager.instance.GetGameMode() != GameManager.GameMode.Mode_1on1 && resultInfo.rankData == true)
		{
			Ranking.SetActive(true);
		
			// A rank of 0 or less is shown as "#-".
			if (RankDataManager.instance.GetMyRankPrev > 0)
			{
				RankPrev.text = "#" + RankDataManager.instance.GetMyRankPrev;
			}
			else
			{
				RankPrev.text = "#-";
			}

			if (RankDataManager.instance.GetMyRank > 0)
			{
				RankNew.text = "#" + RankDataManager.instance.GetMyRank;
			}
			else
			{
				RankNew.text = "#-";
			}

			//檢查排名
			if (RankDataManager.instance.GetMyRankPrev == 0)
			{
				// A previous rank of 0 counts as going up. A smaller number is a better rank, so
				// 12 to 8 plays the up animation and 8 to 12 plays the down one.
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_UP_01");
			}
			else if (RankDataManager.instance.GetMyRankPrev > RankDataManager.instance.GetMyRank)
			{
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_UP_01");
			}
			else if (RankDataManager.instance.GetMyRankPrev < RankDataManager.instance.GetMyRank)
			{
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_Down_01");
			}
			else if (RankDataManager.instance.GetMyRankPrev == RankDataManager.instance.GetMyRank)
			{
				// When the rank is unchanged, the previous-rank text is cleared and only the new
				// rank shows.
				Ranking.GetComponent<Animation>().Play("UI_Result_Ranking_Stay_02");
				RankPrev.text = "";
			}
		}

		// The share panel needs both a ready highscore helper and a recorded match. Setting
		// recordingFlag here lets OnEnable show the panel again.
		if (MegacoolHighscore.instance.IsReady()  && resultInfo.recording==true)
		{
			ShareUI.gameObject.SetActive(true);
			megacoolGifPreview.StartPreview(null);
			if (megacoolGifPreview.GetNumberOfFrames() == 0)
			{
				ShareUI.gameObject.SetActive(false);
			}

			recordingFlag = true;
		}
		else
		{
			ShareUI.gameObject.SetActive(false);
		}

		// The shop chest, used later by WaitClose, starts hidden for each result.
		Main_ChestShop.SetActive(false);
		showAdsFlag = false;
	}

	public void OnExit()
	{
		if( createNinja != null )
		{
			NinjaList.instance.ReturnNinja(createNinja);
		}
		
		OnClosePopup();

        if (GameManager.instance.IsTutorialState)
		{
			UIManager.instance.GetUITutorialManager.ReturnLobby(); // 튜토리얼이면 메인메뉴로
		}
        
		GameManager.instance.EndPlay();
		recordingFlag = false;
    }

	/// <summary>
	/// Only an adsResult of 1 grants anything. It then makes the same card-or-chest choice as
	/// OnOpenChest.
	/// </summary>
	void AdsCallback_GameEnd_NoAds(int adsResult)
	{
		showAdsFlag = false;

		if (adsResult == 1)
		{
			if (resultInfo.cardType > 0)
			{
				OpenMoreCard();
			}
			else if (resultInfo.chestNo > 0)
			{
				OpenChest();
			}
		}
        
    }

	public void OnOpenChest()
	{
		// With neither a chest number nor a card number, the popup just exits.
		if( resultInfo.chestNo == 0 && resultInfo.cardNo == 0)
		{
			OnExit();
			return;
		}

        // After the tutorial, the card-or-chest branch runs directly; showAdsFlag is raised and
        // lowered at once. During the tutorial, a chest is opened even when a card was won.
        if (UserDataManager.instance.GetTutorialFinish() == true)
        {
			if (showAdsFlag == false)
			{

				showAdsFlag = true;
                Debug.Log("游戏结束="+transform.name);
                showAdsFlag = false;
                if (resultInfo.cardType > 0)
				{
					OpenMoreCard();
				}
				else if (resultInfo.chestNo > 0)
				{
					OpenChest();
				}
			}
        }
        else
		{
			OpenChest();
		}
	}

	void AdsCallback_GameEnd(int adsResult)
	{
		showAdsFlag = false;

		if (adsResult == 1)
		{
			// Same as the no-ads callback, but it also logs an analytics event named after the
			// game mode.
			FirebaseAnalytics.LogEvent("Ads_GameEndFinish_" + GameManager.instance.GetGameMode().ToString() );

			if (resultInfo.cardType > 0)
			{
				OpenMoreCard();
			}
			else if (resultInfo.chestNo > 0)
			{
				OpenChest();
			}
		}
	}

	void OpenMoreCard()
	{
		// Adds resultInfo's card amount to user data. currentAmount stores the holding before the
		// add so the card popup can show the change, and closing the popup exits.
		FindChestInfo info = new FindChestInfo();

		info.ItemType = (GameObjectType)resultInfo.cardType;
		info.Item = resultInfo.cardNo;
		info.Amount = resultInfo.cardAmount;
		info.probSum = 0;

		if (info.ItemType == GameObjectType.character)
		{
			info.currentAmount = UserDataManager.instance.GetCharacterInfo(info.Item).amount;
			UserDataManager.instance.AddCharacterAmount(info.Item, info.Amount);
		}
		else if (info.ItemType == GameObjectType.weapon)
		{
			info.currentAmount = UserDataManager.instance.GetCharacterInfo(info.Item).weaponAmount;
			UserDataManager.instance.AddWeaponAmount(info.Item, info.Amount);
		}
		else if (info.ItemType == GameObjectType.skill)
		{
			info.currentAmount = UserDataManager.instance.GetSkillAmount(info.Item);
			UserDataManager.instance.AddSkillAmount(info.Item, info.Amount);
		}

		UIManager.instance.GetPopup.OpenPopup_CardOpen(info,()=> { OnExit(); });
	}

	void GetCard()
	{
		// Shows the card already won, using the result's stored currentAmount and new flag without
		// touching user data. Closing it brings back the skip and ads buttons and plays the
		// more-chest animation.
		FindChestInfo info = new FindChestInfo();

		info.ItemType = (GameObjectType)resultInfo.cardType;
		info.Item = resultInfo.cardNo;
		info.Amount = resultInfo.cardAmount;
		info.probSum = 0;
		info.currentAmount = resultInfo.currentAmount;
		info.isNewAccuire = resultInfo.newCardAccuire;

		UIManager.instance.GetPopup.OpenPopup_CardOpen(info, ()=> 
		{
			buttonSkip.SetActive(true);
			buttonShowAds.SetActive(true);
			buttonOpen.SetActive(false);
			win.GetComponent<Animation>().Stop();
			defeat.GetComponent<Animation>().Stop();

			GetComponent<Animation>().Play("UI_Result_Root_MoreChest_01");	
		});
	}

	void OpenChest()
	{
		FindChestResult results;

		// Tutorial matches roll from the separate tutorial chest table.
		if (GameManager.instance.IsTutorialState)
		{
			results = TableManager.instance.OpenTutorialChest(resultInfo.chestNo);
		}
		else
		{
			results = TableManager.instance.OpenChest(resultInfo.chestNo);
		}
        // chestGoods is used as a prefab name, loaded from the Goods folder under Resources for
        // the chest popup.
        results.goods = Resources.Load<GameObject>("Prefab\\UI\\Goods\\" + resultInfo.chestGoods);

		// Only the chosen entry at findIndex is granted; the full list goes to the popup.
		FindChestInfo info = results.chestList[results.findIndex];

		if( info.ItemType == GameObjectType.character )
		{
			info.currentAmount = UserDataManager.instance.GetCharacterInfo(info.Item).amount;
			UserDataManager.instance.AddCharacterAmount(info.Item, info.Amount);
		}
		else if( info.ItemType == GameObjectType.weapon)
		{
			info.currentAmount = UserDataManager.instance.GetCharacterInfo(info.Item).weaponAmount;
			UserDataManager.instance.AddWeaponAmount(info.Item, info.Amount);
		}
		else if( info.ItemType == GameObjectType.skill)
		{
			info.currentAmount = UserDataManager.instance.GetSkillAmount(info.Item);
			// A return of 0 from AddSkillAmount flags the skill as new.
			int result = UserDataManager.instance.AddSkillAmount(info.Item, info.Amount);
			if (result == 0)
			{
				info.isNewAccuire = true;
			}
		}
		else if (info.ItemType == GameObjectType.gem)
		{
			UserDataManager.instance.AddGem(info.Amount);
			info.getAmount = info.Amount;
		}
		else if( info.ItemType == GameObjectType.gold)
		{
			UserDataManager.instance.AddGold(info.Amount);
			info.getAmount = info.Amount;
		}

        // Each opened chest adds 1 to the openChest daily mission and to the chest achievement.
        // The message then refreshes the mission notice.
        UserDataManager.instance.UpdateDailyMissionRecord(DailyMissionType.openChest, 1);
        UserDataManager.instance.UpdateAchievementRecord(AchieveType.OpenChest, 1);

        UIMessage message = new UIMessage();
		message.messageID = UIMessageDefine.UpdateMissionNotify;
		UIManager.instance.OnMessage(message);

		UIManager.instance.ShowGoldGem(true);
		UIManager.instance.GetPopup.OpenPopup_ChestOpen(results, ()=> {
			
			OnExit();
			
			
		} );
	}
	
	public void OnClaimChest()
	{
		// With a card reward, the card popup is shown; otherwise the chest flies to the shop icon.
		if (resultInfo.cardType > 0)
		{
			GetCard();
		}
		else
		{
			StartCoroutine(WaitClose());
		}
    }

	public void OnAnimFinish()
	{
	}

	public void OnAnimTutorialOpen1()
	{
		// Called as an animation event, this forwards to the tutorial manager only during the
		// tutorial.
		if (GameManager.instance.IsTutorialState)
		{
			UIManager.instance.GetUITutorialManager.OpenChest();
		}
	}

	public void OnAnimTutorialOpen2()
	{
		if (GameManager.instance.IsTutorialState)
		{
			UIManager.instance.GetUITutorialManager.OpenChest2();
		}
	}

	
	IEnumerator WaitClose()
	{
		// A clone flies instead of chestObject so the original keeps its place in the layout. It
		// moves to Main_ChestShop's position while shrinking to zero, both tweens at curveSpeed 2.
		GameObject Copy = Instantiate(chestObject) as GameObject;
		Copy.transform.parent = gameObject.transform.parent;
		Copy.transform.position = chestObject.transform.position;
		Copy.transform.localScale = chestObject.transform.localScale;

		TweenCurvePosition tweenPos = Copy.AddComponent<TweenCurvePosition>();
		TweenCurveScale tweenScale = Copy.AddComponent<TweenCurveScale>();
		
		tweenPos.SetTarget(Copy.transform);
		tweenPos.From = Copy.transform.position;
		tweenPos.To = Main_ChestShop.transform.position;
		tweenPos.curveSpeed = 2;
		tweenScale.From = Copy.transform.localScale;
		tweenScale.To = Vector3.zero;
		tweenScale.curveSpeed = 2;
		tweenPos.Play(true);
		tweenScale.Play(true);

		chestObject.SetActive(false);

		// The shop chest is shown and given the same goods before the clone reaches it.
		SetChestShopInfo();
		
		// After one second the buttons return and the original chest reappears; after one more
		// second the shop chest is hidden again.
		yield return new WaitForSeconds(1);

		buttonSkip.SetActive(true);
		buttonShowAds.SetActive(true);
		buttonOpen.SetActive(false);
		chestObject.SetActive(true);
		GetComponent<Animation>().Play("UI_Result_Root_MoreChest_01");	

		Destroy(Copy);	
		yield return new WaitForSeconds(1);
		Main_ChestShop.SetActive(false);
	}

	public void AccuireItem()
	{
		// The reward icon flies to the header gem or gold icon, and the header amount refreshes
		// only when the flight ends. Rank points refresh at once.
		if( resultInfo.rewardAmount > 0)
		{
			GameObject target = null;

			if ( resultInfo.rewardType == RewardType.gem)
			{
				target = UIManager.instance.GetGoldGem.GetIconGem();
			}
			else if( resultInfo.rewardType == RewardType.gold)
			{
				target = UIManager.instance.GetGoldGem.GetIconGold();
			}
			
			StartAttach(target, iconReward.gameObject, ()=>
			{
				if( resultInfo.rewardType == RewardType.gem)
				{
					UIManager.instance.GetGoldGem.RefreshGem(resultInfo.rewardAmount);
				}
				else if( resultInfo.rewardType == RewardType.gold)
				{
					UIManager.instance.GetGoldGem.RefreshGold(resultInfo.rewardAmount);
				}
			} );
		}
		
		if( resultInfo.rankScore > 0)
		{
			UIManager.instance.GetGoldGem.RefreshRankPoint(resultInfo.rankScore);
		}
		
		if( showLoseNotification == true )
		{
			loseNotification.SetActive(true);
		}
	}

	public void StartAttach(GameObject target, GameObject item, System.Action finish)
	{
		GameObject Copy = Instantiate(item) as GameObject;
		Copy.transform.parent = gameObject.transform.parent;
		Copy.transform.position = item.transform.position;
		Copy.transform.localScale = item.transform.localScale;
		
		// Unlike WaitClose, this adds no tween: the clone must already carry a TweenCurvePosition
		// copied from item. The stop callback destroys the clone and then calls finish.
		TweenCurvePosition tweenPos = Copy.GetComponent<TweenCurvePosition>();
		
		tweenPos.SetTarget(Copy.transform);
		tweenPos.From = Copy.transform.position;
		tweenPos.To = target.transform.position;
		
		tweenPos.Play(true);
		tweenPos.SetStopCallback(()=> 
		{
			Destroy(Copy);
			finish();
		});
	}

	public void OnShareGIF()
	{
		MegacoolHighscore.instance.Share();
		
	}

	void SetChestShopInfo()
	{
		// Shows the shop chest and builds the result's chest goods under it.
		Main_ChestShop.SetActive(true);
        UIGoodsList.instance.SetGoodsItem(Main_ChestShopGoods, resultInfo.chestGoods);
	}
}
