/*
 * Displays one hero's detail tab and opens the dialogs that change that hero: equipment, seal,
 * loyalty, reborn, experience and the info pop-ups. Show stores the context values and then
 * assigns Hero, whose setter either repaints at once through RefreshContent or defers the repaint
 * until OnSwitch activates the group. RefreshContent records the hero's Version, so the setter and
 * OnSwitch can tell when the model changed. It also rebuilds setEquipments and starts the portrait
 * coroutine. Portrait textures live in a static cache shared by all instances, which is trimmed in
 * batches and emptied by Clean and OnDestroy. Dialog callbacks call RefreshContent after a
 * successful server request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utility;

public class HeroDetailTabHero : UIGroup
{
	public RawImage image;
	public Image kingdomIcon;
	public TextMeshProUGUI level;
	public TextMeshProUGUI exp;
	public Slider expBar;
	public GameObject objIncExp;
	public GameObject objRebornMax;
	public TextMeshProUGUI rebornLevel;
	public GameObject objReborn;

	public GameObject objGroupRare;
	public List<GameObject> objStars;

	public GameObject objGroupTitle;
	public TextMeshProUGUI power;
	public TextMeshProUGUI intelligence;
	public TextMeshProUGUI strength;
	public TextMeshProUGUI age;
	public GameObject objAgeRetire;
	public TextMeshProUGUI agility;
	public TextMeshProUGUI soldiers;
	public TextMeshProUGUI loyal;
	public GameObject objLoyalInc;

	public TextMeshProUGUI giapchien;
	public TextMeshProUGUI sinhluc;
	public TextMeshProUGUI chienphap;
	public TextMeshProUGUI muuluoc;
	public TextMeshProUGUI chinhxac;
	public TextMeshProUGUI netranh;
	public TextMeshProUGUI khangchienphap;
	public TextMeshProUGUI khangmuuluoc;
	public TextMeshProUGUI binhluc;

	public TextMeshProUGUI title;
	public GameObject titleNone;
	public TextMeshProUGUI city;
	public TextMeshProUGUI function;
	public GameObject funcNone;

	public HeroEquipmentSlot slotHelmet;
	public HeroEquipmentSlot slotArmor;
	public HeroEquipmentSlot slotWeapon;
	public HeroEquipmentSlot slotRiding;
	public HeroEquipmentSlot slotBoots;
	public HeroEquipmentSlot slotGloves;
	public HeroEquipmentSlot slotSeal;

	public HeroDetailUI heroDetailUI;

	public GameObject objGroupFastEquip;

	/// <summary>
	/// Captured from the reborn label's initial text in Awake and later used as the format string
	/// for the next reborn level requirement.
	/// </summary>
	string rebornTextFormat;

	/// <summary>
	/// Static, so all instances of this tab share the cache. loadedIds keeps load order, which lets
	/// the oldest textures be evicted first.
	/// </summary>
	private static Dictionary<int, Texture> dictLoadedImages = new Dictionary<int, Texture>();
	private static List<int> loadedIds = new List<int>();
	
	private HeroModel _hero;
	/// <summary>
	/// Set when a change arrives while the object is inactive; OnSwitch acts on it when the group
	/// becomes active.
	/// </summary>
	private bool needRefreshContent;
	private bool needRefreshImage;
	/// <summary>
	/// The hero's Version at the last RefreshContent; a different current Version means the model
	/// changed since it was drawn.
	/// </summary>
	private int versionHero;
	/// <summary>
	/// Non-empty items from the six regular slots, excluding the seal, rebuilt by RefreshContent
	/// and passed to EquipmentViewUI; it is null after Clean until the next refresh.
	/// </summary>
	private List<Equipment> setEquipments;
	/// <summary>
	/// Reset when a change flow starts and set when a selection unequips an item; the grid's close
	/// callback reads it to decide whether to close the view dialog too.
	/// </summary>
	private bool isEquipmentRemoved;
	bool isViewOnly;

	string castleName;
	long warlordGlory;
	int peakGloryLevel;
	int cellIndex;

	/// <summary>
	/// Id of the portrait currently being fetched, or 0 when idle; it stops a second fetch of the
	/// same hero while one is pending.
	/// </summary>
	private int loadingHeroImageId;

    //- Method -//
    public IEnumerator SetHeroImage(int heroId)
	{
		// Because 0 marks idle, a request for id 0 while nothing is loading also ends here.
		if (heroId == loadingHeroImageId) yield break;
		
		Texture texture;
		
		if (!dictLoadedImages.TryGetValue(heroId, out texture))
		{
			// Unload the 10 oldest loaded hero images to free space in the cache
			if (loadedIds.Count >= 20)
			{
				for (int i = 0; i < 10; i++)
				{
					int loadedId = loadedIds[i];
					dictLoadedImages.Remove(loadedId);
					UIHelper.UnloadHeroImage(loadedId);
				}
				loadedIds.RemoveRange(0, 10);
			}
			
			// Set before the yield, so a repeat call for this hero during the download exits at
			// the check above.
			loadingHeroImageId = heroId;
			
			var request = UIHelper.GetHeroImage(heroId);
			yield return request;
			
			loadingHeroImageId = 0;
			
			texture = request.GetAsset<Texture>();
			loadedIds.Add(heroId);
			dictLoadedImages[heroId] = texture;
			
			// _hero may have changed while waiting, so the texture is applied only if this hero is
			// still shown. It stays cached either way.
			if (_hero == null || heroId == _hero.Id)
			{
				image.texture = texture;
				image.SetNativeSize();
			}
		}
		else
		{
			// Cache hit: the texture is applied at once with no wait, and the in-progress marker
			// is cleared.
			loadingHeroImageId = 0;
			
			image.texture = texture;
			image.SetNativeSize();
		}
	}

	/// <summary>
	/// Releases each cached id through UIHelper and empties both collections. Since they are
	/// static, this affects every instance of this tab.
	/// </summary>
	public static void UnloadHeroImages()
	{
		foreach (var id in loadedIds)
		{
			UIHelper.UnloadHeroImage(id);
		}
		loadedIds.Clear();
		dictLoadedImages.Clear();
	}

	/// <summary>
	/// The context fields are assigned before Hero because the setter may call RefreshContent right
	/// away, which reads isViewOnly, castleName, peakGloryLevel and cellIndex.
	/// </summary>
	public void Show(HeroModel hero, int index, long glory, int peakGloryLvl, string castle, bool viewOnly)
	{
		cellIndex = index;
		isViewOnly = viewOnly;
		castleName = castle;
		warlordGlory = glory;
		peakGloryLevel = peakGloryLvl;
		Hero = hero;
	}

	/// <summary>
	/// Clearing _hero and versionHero makes the next non-null Hero assignment pass the setter's
	/// check. It also empties the shared portrait cache.
	/// </summary>
	public void Clean()
	{
		_hero = null;
		versionHero = 0;
		setEquipments = null;
		isViewOnly = false;
		UnloadHeroImages();
	}

	public void TakeOffEquipments()
	{
		GameFlow.Instance.NET_TakeOffAllEquipments(_hero.Id, success => {
			if (success) RefreshContent();
		});
	}

	/// <summary>
	/// DataHelper.FastHeroEquip fills newEquipIds with inventory items picked for the hero. Only
	/// their ids are sent, and no request is made when it picks nothing.
	/// </summary>
	public void FastEquip()
	{
		if (_hero.IsFullEquipments())
			return;

		var newEquipIds = new System.Collections.Generic.List<Equipment>();
		DataHelper.FastHeroEquip(_hero, GameFlow.Instance.ClientModel.Inventory, newEquipIds);
		if (newEquipIds.Count > 0)
		{
			var ids = new int[newEquipIds.Count];
			for (int i = 0; i < newEquipIds.Count; i++)
				ids[i] = newEquipIds[i].Id;

			GameFlow.Instance.NET_FastPutOnEquipments(_hero.Id, ids, success => {
				if (success) RefreshContent();
			});
		}
	}

	//- Property -//
	public HeroModel Hero
	{
		set
		{
			// Repaints when a different hero is assigned or the current one's Version moved since
			// the last draw. Reassigning the same unchanged hero does nothing.
			if (_hero != value || (_hero != null && versionHero != _hero.Version))
			{
				_hero = value;

				// RefreshContent starts a coroutine, which Unity cannot run on an inactive object,
				// so an inactive tab defers the work to OnSwitch.
				if (gameObject.activeInHierarchy) RefreshContent();
				else needRefreshContent = true;
			}
		}
	}

    //- Event -//
    public void ShowKingdom()
    {
    	// The hero's kingdom id indexes KingdomInfo.mapInfo. Client text 317 is formatted with the
    	// upper-cased name as the title, and 318 with the plain name as the body.
    	KingdomInfo kingdomInfo = KingdomInfo.mapInfo[_hero.HeroInfo.Kingdom];

		string title = string.Format(TextData.getClientText(317), kingdomInfo.Name.ToUpper());
		string content = string.Format(TextData.getClientText(318), kingdomInfo.Name);
		GameUI.Instance.ShowMessage(title, content, null);
    }

    public void ShowReborn()
    {		
		// Two requests with the same target count, RebornCount + 1. The review returns the preview
		// level, exp and power shown in the dialog, and the confirm callback sends the actual
		// reborn. Success closes the dialog and repaints; cancel only releases it.
		GameFlow.Instance.NET_ReviewHeroReborn(_hero.Id,
												   _hero.RebornCount + 1,
												   (ReviewRebornResponse response) => {
														if(response.Success)
														{
															GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroRebornUI>("UI/HeroRebornUI", (HeroRebornUI rebornUI) => {
																rebornUI.Show(	_hero,
																				response.Level,
																				response.Exp,
																				response.Power,
																				() => {
																					GameFlow.Instance.NET_HeroReborn(_hero.Id,
																													_hero.RebornCount + 1,
																													(bool success) => {
																														if (success)	{
																															rebornUI.Close();
																															RefreshContent();
																														}
																													});
																				},
																				() => {
																					GameUI.Instance.ReleaseUI(rebornUI, true);
																				});
															});
														}
													});
    }

    public void ShowIncExp()
    {
		// Only a close callback is given, so this tab is not repainted from here.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroAddExpUI>("UI/HeroAddExpUI", (HeroAddExpUI shopUI) => {
    		shopUI.Show(_hero, DataHelper.HeroAddExpItems(), () => {
				GameUI.Instance.ReleaseUI(shopUI, true);
    		});
		});
    }

    public void ShowTitleDetail()
    {
    	// The glory level is derived from the warlordGlory stored by Show, computed when the
    	// button is pressed.
    	int gLevel = DataHelper.GloryLevel(warlordGlory);
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroTitleDetailUI>("UI/HeroTitleDetailUI", (HeroTitleDetailUI titleUI) => {
			titleUI.Show(gLevel, _hero.Title, () => {
				GameUI.Instance.ReleaseUI(titleUI, true);
			});
		});
    }

    public void ShowRetire()
    {
    	GameUI.Instance.ShowUIWithOverlayBackgroundAsync<UIController>("UI/HeroOldInfoUI", (UIController oldInfoUI) => {
			oldInfoUI.GetComponent<DialogAnim>().PlayShow(() => {
				GameUI.Instance.ReleaseUI(oldInfoUI, true);
			});
		});
    }

    public void ShowIncLoyal()
    {
		// 110 is the loyalty cap; RefreshContent uses the same bound to hide the increase button.
		if (_hero.Loyal >= 110)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(82), TextData.getClientText(145), null);
			return;
		}

		// Both costs are computed from the current loyalty before the dialog opens and captured by
		// the option callbacks.
		int cash = DataHelper.CostCashIncHeroLoyal(_hero.Loyal);
		int gold = DataHelper.CostGoldIncHeroLoyal(_hero.Loyal);

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<HeroIncLoyalUI>("UI/HeroIncLoyalUI", (HeroIncLoyalUI incLoyalUI) => {
			incLoyalUI.Show(cash, gold,
							() => {
								GameFlow.Instance.NET_GainHeroLoyal(cash, _hero.Id, (bool success) => {
									if (success) {
										incLoyalUI.Close();
										RefreshContent();
									}
								}, true);
							},
							() => {
								// The gold option checks the gold balance on the client and sends
								// no request when it is short; it passes 0 as the cash amount.
								if (!UIHelper.CheckRequireGold(gold, GameFlow.Instance.ClientModel.RealGold())) 
									return;

								GameFlow.Instance.NET_GainHeroLoyal(0, _hero.Id, (bool success) => {
									if (success) {
										incLoyalUI.Close();
										RefreshContent();
									}
								}, true);
							},
							() => {
								GameUI.Instance.ReleaseUI(incLoyalUI, true);
							});
		});
    }

    public void ChangeSeal()
    {
		if (isViewOnly)
		{
			ViewSealInfo();
			return;
		}

		// The seal needs peak glory level 8; RefreshContent locks the seal slot with the same
		// threshold.
		if (peakGloryLevel < 8)
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(491), TextData.getClientText(492), null);
			return;
		}

		isEquipmentRemoved = false;

		// The current seal and its attributes are captured once here and reused by the nested
		// dialog callbacks.
		Equipment equipment = _hero.Seal;
		HeroAttributes attribute = _hero.AttSeal;
		if (equipment.IsEmpty)
		{
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", (InventoryGridEquipmentUI inventoryGridUI) => {
				List<Equipment> lstEquip = new List<Equipment>(GameFlow.Instance.ClientModel.Inventory.Equipments.Dictionary.Values);
				// Keeps only type 6 items, the same type whose name is used as the grid title.
				lstEquip.RemoveAll(equip => equip.EquipmentInfo.Type != 6);
				
				inventoryGridUI.SetTitle(UIHelper.EquipmentType(6).ToUpper());
				inventoryGridUI.Show(lstEquip, selectedEquip => {
					if (selectedEquip != null)
					{
						GameFlow.Instance.NET_EquipmentUse(selectedEquip.Id, _hero.Id, false, (bool success) => {
							if (success)
							{
								RefreshContent();
								inventoryGridUI.Close();
							}
						});
					}
				},
				() => {
					GameUI.Instance.ReleaseUI(inventoryGridUI, true);
				});
			});
		}
		else
		{
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealViewUI>("UI/SealViewUI", (SealViewUI equipViewUI) => {
				equipViewUI.ShowSeal(equipment, attribute, _hero, isViewOnly,
					() => {
						GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", (InventoryGridEquipmentUI inventoryGridUI) => {
							List<Equipment> lstEquip = new List<Equipment>(GameFlow.Instance.ClientModel.Inventory.Equipments.Dictionary.Values);
							lstEquip.RemoveAll(equip => equip.EquipmentInfo.Type != 6);
							// An empty Equipment at index 0 gives the player a "none" choice.
							// Picking it sends the current seal's id with the removal flag true;
							// otherwise the chosen id is sent with false.
							lstEquip.Insert(0, new Equipment());

							inventoryGridUI.SetTitle(UIHelper.EquipmentType(6).ToUpper());
							inventoryGridUI.Show(lstEquip, selectedEquip => {
								if (selectedEquip != null)
								{
									bool isReplace = !selectedEquip.IsEmpty;
									GameFlow.Instance.NET_EquipmentUse(!selectedEquip.IsEmpty ? selectedEquip.Id : equipment.Id, _hero.Id, selectedEquip.IsEmpty, (bool success) => {
										if (success)
										{
											// On success a replacement refreshes the seal view,
											// while a removal is recorded so that closing the grid
											// also closes the seal view.
											if (isReplace) equipViewUI.RefreshSeal(equipment);
											else isEquipmentRemoved = true;

											RefreshContent();
											inventoryGridUI.Close();
										}
									});
								}
							},
							() => {
								GameUI.Instance.ReleaseUI(inventoryGridUI, true);
								if (isEquipmentRemoved) GameUI.Instance.ReleaseUI(equipViewUI, false);
							});
						});
					},
					() => {
						GameUI.Instance.ReleaseUI(equipViewUI, true);
						RefreshContent();
					});
			});
		}
    }

    /// <summary>
    /// A view-only hero gets a read-only viewer. An occupied slot opens the equipment view, which
    /// can swap any slot, and an empty slot opens the inventory grid directly.
    /// </summary>
    public void ChangeEquipment(int slot)
    {
		if (isViewOnly) {
			ViewItemInfo(slot);
			return;
		}

		isEquipmentRemoved = false;

		Equipment equipment = null;
		HeroAttributes equipAttributes = null;
		List<Equipment> listEquips = new List<Equipment>();

		// Outputs the slot's current item and attributes and fills listEquips with candidate items
		// for that slot.
		UIHelper.GetChangeEquipmentInfo(_hero, slot, out equipment, out equipAttributes, listEquips);
		if (!equipment.IsEmpty)
		{
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentViewUI>("UI/EquipmentViewUI", (EquipmentViewUI equipViewUI) => {
				equipViewUI.ShowEquipment(equipment, equipAttributes, setEquipments, _hero.Id, isViewOnly,
											(int equipSlot) => {
												GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", (InventoryGridEquipmentUI inventoryGridUI) => {
													listEquips.Clear();
													UIHelper.GetChangeEquipmentInfo(_hero, equipSlot, out equipment, out equipAttributes, listEquips);
													listEquips.Insert(0, new Equipment());

													inventoryGridUI.SetTitle(UIHelper.EquipmentType(equipSlot).ToUpper());
													inventoryGridUI.Show(listEquips, selectedEquip => {
														if (selectedEquip != null)
														{
															bool isReplace = !selectedEquip.IsEmpty;
															// Same rule as the seal: the empty entry unequips
															// the current item, and any other entry is put on.
															GameFlow.Instance.NET_EquipmentUse(!selectedEquip.IsEmpty ? selectedEquip.Id : equipment.Id, _hero.Id, selectedEquip.IsEmpty, (bool success) => {
																if (success)
																{
																	if (isReplace)
																	{
																		// After a replacement the slot is queried again, so
																		// the detail panel shows the new item and the
																		// candidate list reflects the inventory.
																		listEquips.Clear();
																		UIHelper.GetChangeEquipmentInfo(_hero, equipSlot, out equipment, out equipAttributes, listEquips);
																		listEquips.Insert(0, new Equipment());
																		equipViewUI.equipDetail.RefreshEquipment(equipment, equipAttributes, setEquipments);
																	}
																	else
																	{
																		isEquipmentRemoved = true;
																	}

																	RefreshContent();
																	inventoryGridUI.Close();
																}
															});
														}
													},
													() => {
														GameUI.Instance.ReleaseUI(inventoryGridUI, true);
														// The view closes only after a removal left the hero
														// with no equipment; otherwise it moves to the next
														// equipped item.
														if (isEquipmentRemoved && _hero.IsNoEquipment()) GameUI.Instance.ReleaseUI(equipViewUI, false);
														else equipViewUI.ShowNextHeroEquipment(equipSlot);
													});
												});
											},
											null,
											() => {
												GameUI.Instance.ReleaseUI(equipViewUI, false);
												RefreshContent();
											},
											false);
				equipViewUI.ShowHeroEquipments(_hero);
			});
		}
		else
		{
			// Empty slot: the first query's candidates are shown with no empty entry, since there
			// is nothing to remove.
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<InventoryGridEquipmentUI>("UI/InventoryGridUI", (InventoryGridEquipmentUI inventoryGridUI) => {
				inventoryGridUI.SetTitle(UIHelper.EquipmentType(slot).ToUpper());
				inventoryGridUI.Show(listEquips, selectedEquip => {
										if (selectedEquip != null)
										{
											GameFlow.Instance.NET_EquipmentUse(selectedEquip.Id, _hero.Id, false, (bool success) => {
												if (success)
												{
													RefreshContent();
													inventoryGridUI.Close();
												}
											});
										}
									},
									() => {
										GameUI.Instance.ReleaseUI(inventoryGridUI, true);
									});
			});
		}
    }

    //- Helper -//
	void ViewItemInfo(int slot)
	{
		Equipment equipment = null;
		HeroAttributes equipAttributes = null;

		// No candidate list is needed, so null is passed; an empty slot opens nothing.
		UIHelper.GetChangeEquipmentInfo(_hero, slot, out equipment, out equipAttributes, null);
		if (equipment.IsEmpty) return;

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<EquipmentViewUI>("UI/EquipmentViewUI", (EquipmentViewUI equipViewUI) => {
			equipViewUI.ShowEquipment(equipment, equipAttributes, setEquipments, _hero.Id, isViewOnly,
										null,
										null,
										() => {
											GameUI.Instance.ReleaseUI(equipViewUI, false);
										},
										false);
			equipViewUI.ShowHeroEquipments(_hero);
		});
	}

	void ViewSealInfo()
	{
		Equipment equipment = _hero.Seal;
		HeroAttributes attribute = _hero.AttSeal;

		if (equipment.IsEmpty) return;

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SealViewUI>("UI/SealViewUI", (SealViewUI sealUI) => {
			sealUI.ShowSeal(equipment, attribute, _hero, isViewOnly, null, () => {
				GameUI.Instance.ReleaseUI(sealUI, true);
			});
		});
	}

	void RefreshContent()
    {
		versionHero = _hero.Version;
		
		kingdomIcon.gameObject.SetActive(_hero.HeroInfo.Kingdom > 0);
		if (_hero.HeroInfo.Kingdom > 0) kingdomIcon.sprite = UIHelper.GetKingdomIcon(_hero.HeroInfo.Kingdom);
		level.text = _hero.Level.ToString();

		if (gameObject.activeInHierarchy) StartCoroutine(RefreshImage());
		else needRefreshImage = true;
		
		objIncExp.SetActive(!isViewOnly && _hero.Level < GameConst.MAX_HERO_LEVEL);
		// At max level the bar is full; otherwise it shows Exp / ExpUp, so 300 of 1200 gives 0.25.
		// The float casts prevent integer division, which would give 0.
		expBar.value = _hero.Level != GameConst.MAX_HERO_LEVEL ? (float)_hero.Exp / (float)_hero.ExpUp : 1;
		
		exp.gameObject.SetActive(_hero.Level < GameConst.MAX_HERO_LEVEL);
		
		if (_hero.Level < GameConst.MAX_HERO_LEVEL)
			exp.text = string.Format("{0}/{1}", StringHelper.FormatNumberDecimal(_hero.Exp), StringHelper.FormatNumberDecimal(_hero.ExpUp));
			
		// 5 is the reborn limit: at 5 the max marker shows, and below it the button and the
		// requirement of the next entry appear unless view-only. For example, count 2 reads entry
		// 3's NeedLevel.
		objRebornMax.SetActive(_hero.RebornCount == 5);
		objReborn.SetActive(_hero.RebornCount < 5 && !isViewOnly);
		
		if (_hero.RebornCount < 5 && !isViewOnly)
		{
			RebornInfo rebornInfo = RebornInfo.mapInfo[_hero.RebornCount + 1];
			rebornLevel.text = string.Format(rebornTextFormat, rebornInfo.NeedLevel);
		}
		
		objGroupRare.SetActive(_hero.RebornCount > 0);
		if (_hero.RebornCount > 0)
		{
			// Loops to the larger of RebornCount and the star count. Existing stars below
			// RebornCount are shown and the rest hidden, and missing ones are cloned from the
			// first star under the same parent. Example: 2 stars and count 4 show stars 0 and 1
			// and clone two more.
			int count = Mathf.Max(_hero.RebornCount, objStars.Count);
			for (int i = 0; i < count; i++)
			{
				if (i < objStars.Count)
					objStars[i].SetActive(i < _hero.RebornCount);
				else
				{
					GameObject objStar = (GameObject) GameObject.Instantiate(objStars[0]);
					objStar.transform.SetParent(objStars[0].transform.parent, false);
					objStars.Add(objStar);
				}
			}
		}

		power.text = StringHelper.FormatNumber(_hero.Power);

		// One age effect value is passed to each stat formatter together with the level-based
		// value and the hero's base stat.
		int ageStatus = DataHelper.HeroAgeEffect(_hero);
		intelligence.text = UIHelper.HeroStats(DataHelper.HeroLevelIntelligence(_hero), _hero.Intelligence, ageStatus);
		strength.text = UIHelper.HeroStats(DataHelper.HeroLevelStrength(_hero), _hero.Strength, ageStatus);
		agility.text = UIHelper.HeroStats(DataHelper.HeroLevelAgility(_hero), _hero.Agility, ageStatus);
		soldiers.text = UIHelper.HeroStats(DataHelper.HeroLevelSoldiers(_hero), _hero.SoldiersBase, ageStatus);

		HeroAttributes attrTotal = _hero.Attributes;
		giapchien.text = StringHelper.FormatNumberDecimal(attrTotal.GiapChien);
		sinhluc.text = StringHelper.FormatNumberDecimal(attrTotal.Heal);
		chienphap.text = StringHelper.FormatNumberDecimal(attrTotal.ChienPhap);
		muuluoc.text = StringHelper.FormatNumberDecimal(attrTotal.MuuLuoc);
		chinhxac.text = StringHelper.FormatNumberDecimal(attrTotal.ChinhXac);
		netranh.text = StringHelper.FormatNumberDecimal(attrTotal.NeTranh);
		khangchienphap.text = StringHelper.FormatNumberDecimal(attrTotal.DefChienPhap);
		khangmuuluoc.text = StringHelper.FormatNumberDecimal(attrTotal.DefMuuLuoc);
		binhluc.text = StringHelper.FormatNumberDecimal(attrTotal.Soldiers);

		int heroAge = _hero.Age(ClientModel.ServerNow);
		age.text = UIHelper.HeroAge(heroAge);
		// The retirement marker appears from age 70.
		objAgeRetire.SetActive(heroAge >= 70);

		loyal.text = _hero.Loyal.ToString();
		loyal.color = UIHelper.LoyalColor(_hero.Loyal);
		objLoyalInc.SetActive(_hero.Loyal < 110 && !isViewOnly);

		city.text = castleName;

		titleNone.SetActive(_hero.Title <= 0);
		title.gameObject.SetActive(_hero.Title > 0);
		if (_hero.Title > 0) UIHelper.SetHeroTitle(title, _hero.Title);

		funcNone.SetActive(_hero.Func.FuncId <= 0);
		function.gameObject.SetActive(_hero.Func.FuncId > 0);
		if (_hero.Func.FuncId > 0) function.text = _hero.FuncInfo.Name;
		
		slotHelmet.ShowEquip(_hero.Helmet, _hero.Id, isViewOnly);
		slotArmor.ShowEquip(_hero.Armor, _hero.Id, isViewOnly);
		slotWeapon.ShowEquip(_hero.Weapon, _hero.Id, isViewOnly);
		slotRiding.ShowEquip(_hero.Riding, _hero.Id, isViewOnly);
		slotGloves.ShowEquip(_hero.Gloves, _hero.Id, isViewOnly);
		slotBoots.ShowEquip(_hero.Boots, _hero.Id, isViewOnly);
		slotSeal.ShowSeal(_hero.Seal, peakGloryLevel < 8, _hero.Id, isViewOnly);
		
		// The seal is left out, so the set list holds at most six items.
		setEquipments = new List<Equipment>();
		if (!_hero.Helmet.IsEmpty) setEquipments.Add(_hero.Helmet);
		if (!_hero.Armor.IsEmpty) setEquipments.Add(_hero.Armor);
		if (!_hero.Weapon.IsEmpty) setEquipments.Add(_hero.Weapon);
		if (!_hero.Riding.IsEmpty) setEquipments.Add(_hero.Riding);
		if (!_hero.Gloves.IsEmpty) setEquipments.Add(_hero.Gloves);
		if (!_hero.Boots.IsEmpty) setEquipments.Add(_hero.Boots);

		objGroupFastEquip.SetActive(!isViewOnly);

		// Asks the parent UI to redraw the list cell at the index given to Show.
		heroDetailUI.RefreshCell(cellIndex);
	}

	IEnumerator RefreshImage()
	{
		// The id is read when the coroutine starts, so a later hero change does not alter which
		// portrait is requested.
		int heroId = _hero.Id;
		yield return StartCoroutine(SetHeroImage(heroId));
	}
	
	void Awake()
	{
		// The label's initial text serves as the format template, so it must contain the {0}
		// placeholder used in RefreshContent.
		rebornTextFormat = rebornLevel.text;
	}
	
    protected override void OnSwitch(bool active)
    {
		if (!active) return;

        // On activation a deferred or outdated hero gets a full repaint, which also handles the
        // portrait; otherwise only a pending portrait load runs.
        if (needRefreshContent || (_hero != null && versionHero != _hero.Version))
        {
			RefreshContent();
			needRefreshContent = false;
        }
        else if (needRefreshImage)
        {
        	StartCoroutine(RefreshImage());
        }
    }
    
	void OnDestroy()
	{
		// Destroying any instance empties the static cache shared with the others.
		UnloadHeroImages();
	}
}
