/*
 * Runs the activity, guild war, TDC, arena, colosseum war, colosseum register and castle game
 * states, and opens the castle building dialogs. Each state handler opens its screen on Enter and
 * gives it a close callback. That callback calls NET_ListenGuildSync with a different first
 * argument per state, then pops back to an earlier state or returns home. On Execute, a set
 * networkRetryOK flag is cleared and used once to request that state's data again at its current
 * DataVersion. The building methods switch on a BuildingManager type constant to pick a prefab
 * path and values, open the dialog, and send a NET_ request on confirm; on success they refresh
 * the BuildingUI and close the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using AssetBundles;
using UnityEngine.UI;
using LitJson;
using Facebook.Unity;

public partial class GameFlow : MonoBehaviour, IBuildingUIDelegate, IBuildingDeployWorkersUIDelegate
{
	/// <summary>
	/// Read-only view of the guild war map; the same field goes to the battle UI on Enter, and its
	/// DataVersion is sent when the map is fetched again.
	/// </summary>
	public GuildWarMapModel GuildBattleData {
		get { return _guildBattleData; }
	}
	public int GuildBattleId{
		get { return _guildBattleId; }
	}
	/// <summary>
	/// Settable only from inside GameFlow; outside callers can only read it.
	/// </summary>
	public TDCMatchesData TDCMatchInfo {get; private set;}

	public ArenaSessionModel ArenaSession { 
		get { return _ArenaSessionData; }
	}

	public CoLoaRegisterData CoLoaRegisterData {
		get { return _CoLoaRegisterData; }
	}
	/// <summary>
	/// Like TDCMatchInfo, only GameFlow code can assign this.
	/// </summary>
	public CLGetMapResponse CoLoaMoveInfo { get; private set; }

	/// <summary>
	/// Removes the oldest battle notification and hands it out through msg, returning how many
	/// remain afterwards. A queue of 3 gives its first string and returns 2, and a queue of 1
	/// returns 0. Since 0 also comes back when the queue was empty (msg null), callers must test
	/// msg, not the return value, to know whether a message was taken.
	/// </summary>
	public int PopBattleNotifyMessage (out string msg) {
		msg = null;
		if (_battleNofityMsgs.Count == 0) {
			return 0;
		}
		msg = _battleNofityMsgs [0];
		_battleNofityMsgs.RemoveAt (0);
		return _battleNofityMsgs.Count;
	}

	/// <summary>
	/// Same first-in first-out pop as PopBattleNotifyMessage, over the TDC queue; a null msg means
	/// the queue was empty.
	/// </summary>
	public int PopTDCNotifyMessage (out string msg) {
		msg = null;
		if (_TDCNofityMsgs.Count == 0) {
			return 0;
		}
		msg = _TDCNofityMsgs [0];
		_TDCNofityMsgs.RemoveAt (0);
		return _TDCNofityMsgs.Count;
	}

	/// <summary>
	/// Same pop pattern again, over the colosseum war queue.
	/// </summary>
	public int PopCoLoaWarNotifyMessage (out string msg) {
		msg = null;
		if (_CoLoaBattleNofityMsgs.Count == 0) {
			return 0;
		}
		msg = _CoLoaBattleNofityMsgs [0];
		_CoLoaBattleNofityMsgs.RemoveAt (0);
		return _CoLoaBattleNofityMsgs.Count;
	}
	//Game Activity
	void GameActivity (GSMachine.StateEvent stateEvent)
	{
		// Only Enter is handled here; Execute and Exit do nothing for this state.
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ActivityUI> ("UI/ActivityUI", (ActivityUI activityUI) => {
				activityUI.ShowActivity(() =>{
					BackToHome(activityUI, true);
				});
			});
			break;
		}
	}
	//Game Guild War
	void GameGuildWar (GSMachine.StateEvent stateEvent)
	{
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			// The battle screen gets the cached map, a data source built over ClientModel, and the
			// battle id.
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarBattleUI> ("UI/GuildWarBattleUI", (GuildWarBattleUI battleUI) => {
				battleUI.Show (_guildBattleData, new LMCBattleDataSource(ClientModel), _guildBattleId, () => {
					// On close, guild sync listening is called with 1 and false. If the Activity
					// state is still on the stack, that state is popped back to; otherwise the
					// flow goes home.
					NET_ListenGuildSync(1, false);
					if (_gameStateMachine.IsStateInStack (GameState.Activity)) {
						PopGameState (battleUI, true);
					} else {
						BackToHome (battleUI, true);
					}
				});
			});
			break;
		case GSMachine.StateEvent.Execute:
			{
				// The retry flag is cleared before the request is made, so one retry signal gives
				// at most one map request, however often Execute runs.
				if (networkRetryOK) {
					networkRetryOK=false;
					// With no map cached yet there is nothing to refresh, but the flag has still
					// been consumed.
					if (_guildBattleData != null) {
						// The result is ignored; the empty callback only completes the call.
						NET_Get_LMCMap (_guildBattleId, _guildBattleData.DataVersion, (bool success) => {
						});
					}
				}
			}
			break;
		}
	}
	//Game TDC
	void GameTDC (GSMachine.StateEvent stateEvent)
	{
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			// TDC reuses the guild war battle prefab and UI type, and differs only in its data,
			// data source and id.
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<GuildWarBattleUI> ("UI/GuildWarBattleUI", (GuildWarBattleUI battleUI) => {
				battleUI.Show (_TDCBattleData, new TDCBattleDataSource(ClientModel), _TDCBattleId, () => {
					// Same close logic as the guild war state, with 2 as the first argument to
					// NET_ListenGuildSync.
					NET_ListenGuildSync(2, false);
					if (_gameStateMachine.IsStateInStack (GameState.Activity)) {
						PopGameState (battleUI, true);
					} else {
						BackToHome (battleUI, true);
					}
				});
			});
			break;
		case GSMachine.StateEvent.Execute:
			{
				// Same one-shot retry as in the guild war state, fetching the TDC map at its
				// cached DataVersion.
				if (networkRetryOK) {
					networkRetryOK=false;
					if (_TDCBattleData != null) {
						NET_Get_TDCMap (_TDCBattleId, _TDCBattleData.DataVersion, (bool success) => {
						});
					}
				}
			}
			break;
		}
	}
	//Game Arena
	void GameArena (GSMachine.StateEvent stateEvent)
	{
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			// The arena screen's Show takes only the close callback; arena data is not passed in
			// here.
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ArenaUI> ("UI/ArenaUI", (ArenaUI arenaUI) => {
				arenaUI.Show(() => {
					// Closing stops listening with 3 and follows the same pop-or-home rule.
					NET_ListenGuildSync(3, false);
					if (_gameStateMachine.IsStateInStack (GameState.Activity)) {
						PopGameState (arenaUI, true);
					} else {
						BackToHome (arenaUI, true);
					}
				});
			});
			break;
		case GSMachine.StateEvent.Execute:
			{
				if (networkRetryOK) {
					networkRetryOK=false;
					if (_ArenaSessionData != null) {
						// The arena fetch is keyed only by the cached session's DataVersion, with
						// no battle id.
						NET_FetchArena (_ArenaSessionData.DataVersion, (bool success) => {
						});
					}
				}
			}
			break;
		}
	}

	//Game Colosseum
	void GameCoLoaWar(GSMachine.StateEvent stateEvent)
	{
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<CoLoaWarBattleUI> ("UI/CoLoaWarBattleUI", (CoLoaWarBattleUI battleUI) => {
				// The colosseum screen gets ClientModel.BattleData.CoLoaData directly rather than
				// a data source object.
				battleUI.Show (_CoLoaBattleData, ClientModel.BattleData.CoLoaData, _CoLoaBattleId, () => {
					NET_ListenGuildSync(4, false);
					// A CoLoaCastle state on the stack also counts here, so a battle opened from
					// the register castle state returns to it instead of going home.
					if (_gameStateMachine.IsStateInStack (GameState.Activity) || _gameStateMachine.IsStateInStack(GameState.CoLoaCastle)) {
						PopGameState (battleUI, true);
					} else {
						BackToHome (battleUI, true);
					}
				});
			});
			break;
		case GSMachine.StateEvent.Execute:
			{
				if (networkRetryOK) {
					networkRetryOK=false;
					if (_CoLoaBattleData != null) {
						// Same one-shot retry, fetching the colosseum map by id and cached
						// DataVersion.
						NET_COLOA_GetMap (_CoLoaBattleId, _CoLoaBattleData.DataVersion, (bool success) => {
						});
					}
				}
			}
			break;
		}
	}
	//colosseum register castle
	void GameCoLoaCastle(GSMachine.StateEvent stateEvent)
	{
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<ColoaWarRegisterUI> ("UI/ColoaWarRegisterUI", (ColoaWarRegisterUI registerUI) => {
				// The register screen always goes home on close, whichever states are on the
				// stack.
				registerUI.Show(() => {
					NET_ListenGuildSync(5, false);
					BackToHome (registerUI, true);
				});
			});
			break;
		}
	}

	/// <summary>
	/// Builds the list on first read, and again whenever it is null or empty. If filtering removes
	/// every hero, each read rebuilds the list.
	/// </summary>
	public List<HeroModel> SelectHeroes {
		get { 
			if (listHeroes == null || listHeroes.Count == 0) {
				InitSelectHeroes ();
			}
			return listHeroes; 
		}
	}
	void InitSelectHeroes () {
		// Copies the values of the user's hero dictionary into a new list, so later removals do
		// not touch the dictionary; order follows the dictionary's enumeration.
		listHeroes = new List<HeroModel> (ClientModel.UserHeroes.Heroes.Dictionary.Values);
		// Heroes whose HeroInfo.Rare equals 2 are dropped from the selectable list.
		listHeroes.RemoveAll (hero => {
			return hero.HeroInfo.Rare == 2;
		});
	}
	void GameCastle (GSMachine.StateEvent stateEvent)
	{
		switch (stateEvent) {
		case GSMachine.StateEvent.Enter:
			// Rebuilt on every Enter so the list matches the user's current heroes, even if an
			// earlier list is still cached.
			InitSelectHeroes ();
			GameUI.Instance.ShowUIWithOverlayBackgroundAsync<CastleUI> ("UI/CastleUI", (CastleUI castleUI) => {
				// The castle screen is opened for _selectedCastleId, which must be set before this
				// state is entered.
				castleUI.Show(_selectedCastleId, () => {
					// Unlike the war states, the castle returns home after fading out sound and
					// passes no second argument to BackToHome.
					FadeOutSound();
					BackToHome (castleUI);
				});
			});
			break;
		case GSMachine.StateEvent.Exit:
			// Emptying the list makes the next SelectHeroes read rebuild it, and the background
			// asset bundle is unloaded on leaving the castle.
			listHeroes.Clear();
			AssetBundleManager.CleanAssetBundle("background");
			break;
		}
	}

	/// <summary>
	/// Maps a building type to one headline effect value taken from DataHelper; any type not listed
	/// returns 0.
	/// </summary>
	public float EffectIncVal (CastleModel castleData, int buildingType) {
		switch (buildingType) {
		case BuildingManager.HEAD_QUARTER_TYPE:
			return DataHelper.HQEffectBuildTime (castleData, ClientModel);
		case BuildingManager.FARM_TYPE:
			return DataHelper.FoodPerHour (castleData, ClientModel);
		case BuildingManager.WORKSHOP_TYPE:
			return DataHelper.GoldPerHour (castleData, ClientModel);
		case BuildingManager.HOUSE_TYPE:
			return DataHelper.PopPerHour (castleData, ClientModel);
		case BuildingManager.TRAINING_GROUND_TYPE:
			return DataHelper.PeasantPerHour (castleData, ClientModel);
		case BuildingManager.BARRACKS_TYPE:
			return DataHelper.MoBinhSoliders (castleData, ClientModel);
		case BuildingManager.WAREHOUSE_TYPE:
			return DataHelper.WarehouseCapacityCastle (castleData, ClientModel);
		case BuildingManager.SHIELD_FACTORY_TYPE:
			return DataHelper.ShieldPerHour (castleData, ClientModel);
		case BuildingManager.BOW_FACTORY_TYPE:
			return DataHelper.BowPerHour (castleData, ClientModel);
		case BuildingManager.HORSE_FACTORY_TYPE:
			return DataHelper.HorsePerHour (castleData, ClientModel);
		case BuildingManager.ELEPHANT_FACTORY_TYPE:
			return DataHelper.ElephantPerHour (castleData, ClientModel);
		case BuildingManager.SHIP_FACTORY_TYPE:
			return DataHelper.ShipPerHour (castleData, ClientModel);
		case BuildingManager.LAP_TYPE:
			return DataHelper.ResearchTimeEffect (castleData, ClientModel);
		case BuildingManager.SPY_CENTER_TYPE:
			return DataHelper.SpyPoints (castleData, ClientModel);
		}
		return 0;
	}

	/// <summary>
	/// Only farm, workshop and training ground have worker counts, each worked out from the
	/// building level and the land given to that building. The Buildings lookup runs before the
	/// switch, so the type must be a key in castleData.Buildings even for types that return 0.
	/// </summary>
	public long BuildingWorkers (CastleModel castleData, int buildingType) {
		BuildingModel buildingData = castleData.Buildings [buildingType];
		switch (buildingType) {
		case BuildingManager.FARM_TYPE:
			return DataHelper.FarmWorkers (buildingData.Level, castleData.LandFarm);
		case BuildingManager.WORKSHOP_TYPE:
			return DataHelper.WorkshopWorkers (buildingData.Level, castleData.LandWorkshop);
		case BuildingManager.TRAINING_GROUND_TYPE:
			return DataHelper.TrainingGroupWorkers (buildingData.Level, castleData.LandTrainingGroup);
		}
		return 0;
	}
	/// <summary>
	/// House land comes from LandPresident; types other than these four have no land and return 0.
	/// </summary>
	public long BuildingLands (CastleModel castleData, int buildingType) {
		switch (buildingType) {
		case BuildingManager.FARM_TYPE:
			return castleData.LandFarm;
		case BuildingManager.WORKSHOP_TYPE:
			return castleData.LandWorkshop;
		case BuildingManager.HOUSE_TYPE:
			return castleData.LandPresident;
		case BuildingManager.TRAINING_GROUND_TYPE:
			return castleData.LandTrainingGroup;
		}
		return 0;
	}

	/// <summary>
	/// Gathers a breakdown of a building's output (base value, bonuses from several sources, worker
	/// effect, popularity) plus the total from DataHelper, then opens the matching detail dialog
	/// with all of them.
	/// </summary>
	public void ShowInfoDetail (CastleModel castleData, int buildingType, BuildingUI buildingUI) {
		BuildingModel buildingData = castleData.Buildings[buildingType];
		// The head quarter building is read for every type because its staff hero is shown
		// alongside the selected building's hero.
		BuildingModel tongTranData = castleData.Buildings[BuildingManager.HEAD_QUARTER_TYPE];
		ClientModel client = ClientModel;
		string uiPrefab = string.Empty;
		long baseVal = 0;
		int bTongTran = 0;
		int bHero = 0;
		int bBuilding = 0;
		int bResearch = 0;
		int bVIP = 0;
		int bOther = 0;
		// Worker effect and popularity are worked out for every type, including types that have no
		// workers.
		int effectWorker = DataHelper.BuildingWorkerEffectPercent(castleData, buildingType);
		int effectPop = castleData.Popularity;
		long total = 0;

		// A Staff value of 0 or below means no hero is assigned and leaves the hero null; a
		// positive id is looked up in HeroInfo.mapInfo.
		HeroInfo hTongTran = tongTranData.Staff <= 0 ? null : HeroInfo.mapInfo [tongTranData.Staff];
		HeroInfo hHero = buildingData.Staff <= 0 ? null : HeroInfo.mapInfo [buildingData.Staff];
		// The tongTran bonus is computed once, outside the switch, so every type shows it.
		bTongTran = DataHelper.ResourceTongTranBonus (castleData, client);
		switch (buildingType) {
		case BuildingManager.FARM_TYPE:
			uiPrefab = "UI/FarmInfoDetailUI";
			baseVal = DataHelper.FoodBase (castleData.LandFarm);
			bHero = DataHelper.FoodDienSoBonus (castleData, client);
			bBuilding = DataHelper.FoodFarmBonus (castleData);
			bResearch = DataHelper.FoodResearchBonus (client);
			bVIP = DataHelper.FoodVIPBonus (client);
			bOther = DataHelper.FoodOtherBonus (castleData, client);
			total = DataHelper.FoodPerHour (castleData, client);
			break;
		case BuildingManager.WORKSHOP_TYPE:
			uiPrefab = "UI/WorkshopInfoDetailUI";
			baseVal = DataHelper.GoldBase (castleData.LandWorkshop);
			bHero = DataHelper.GoldBaoPhoBonus (castleData, client);
			bBuilding = DataHelper.GoldWorkshopBonus (castleData);
			bResearch = DataHelper.GoldResearchBonus (client);
			bVIP = DataHelper.GoldVIPBonus (client);
			bOther = DataHelper.GoldOtherBonus (castleData, client);
			total = DataHelper.GoldPerHour (castleData, client);
			break;
		case BuildingManager.HOUSE_TYPE:
			uiPrefab = "UI/HouseInfoDetailUI";
			baseVal = DataHelper.PopBase (castleData.LandPresident);
			bHero = DataHelper.PopChuSuBonus (castleData, client);
			bBuilding = DataHelper.PopHouseBonus (castleData);
			bResearch = DataHelper.PopResearchBonus (client);
			bVIP = DataHelper.PopVIPBonus (client);
			bOther = DataHelper.PopOtherBonus (castleData, client);
			total = DataHelper.PopPerHour (castleData, client);
			break;
		case BuildingManager.TRAINING_GROUND_TYPE:
			uiPrefab = "UI/TrainingGroupInfoDetailUI";
			baseVal = DataHelper.PeasantBase (castleData.LandTrainingGroup);
			bHero = DataHelper.PeasantPhuUyBonus (castleData, client);
			bBuilding = DataHelper.PeasantTrainingGroupBonus (castleData);
			bResearch = DataHelper.PeasantResearchBonus (client);
			bVIP = DataHelper.PeasantVIPBonus (client);
			bOther = DataHelper.PeasantOtherBonus (castleData, client);
			total = DataHelper.PeasantPerHour (castleData, client);
			break;
		// Barracks base comes from building level, not land. From here on bVIP stays 0, and
		// barracks, warehouse and spy center also leave bOther at 0.
		case BuildingManager.BARRACKS_TYPE:
			uiPrefab = "UI/BarrackInfoDetailUI";
			baseVal = DataHelper.MoBinhBase (buildingData.Level);
			bHero = DataHelper.MoBinhDoUyBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.MoBinhResearchBonus (client);
			total = DataHelper.MoBinhSoliders (castleData, client);
			break;
		case BuildingManager.WAREHOUSE_TYPE:
			uiPrefab = "UI/WarehouseInfoDetailUI";
			baseVal = DataHelper.CapacityWarehouseBonus (castleData);
			bHero = DataHelper.CapacityGiamBaBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.CapacityResearchBonus (client);
			total = DataHelper.WarehouseCapacityCastle (castleData, client);
			break;
		case BuildingManager.SPY_CENTER_TYPE:
			uiPrefab = "UI/SpyCenterInfoDetailUI";
			baseVal = DataHelper.SpyCenterPointBonus (castleData);
			bHero = DataHelper.SpyPointKhuMatSuBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.SpyPointResearchBonus (client);
			total = DataHelper.SpyPoints (castleData, client);
			break;
		// The factory cases fill bOther but, like the cases above, leave bVIP at 0.
		case BuildingManager.SHIELD_FACTORY_TYPE:
			uiPrefab = "UI/BlackSmithInfoDetailUI";
			baseVal = DataHelper.ShieldBlackSmithBonus (castleData);
			bHero = DataHelper.ShieldCheSuBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.ShieldResearchBonus (client);
			bOther = DataHelper.ShieldOtherBonus (castleData, client);
			total = DataHelper.ShieldPerHour (castleData, client);
			break;
		case BuildingManager.BOW_FACTORY_TYPE:
			uiPrefab = "UI/BowFactoryInfoDetailUI";
			baseVal = DataHelper.BowFactoryBonus (castleData);
			bHero = DataHelper.BowCheSuBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.BowResearchBonus (client);
			bOther = DataHelper.BowOtherBonus (castleData, client);
			total = DataHelper.BowPerHour (castleData, client);
			break;
		case BuildingManager.HORSE_FACTORY_TYPE:
			uiPrefab = "UI/StableInfoDetailUI";
			baseVal = DataHelper.HorseFactoryBonus (castleData);
			bHero = DataHelper.HorseCheSuBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.HorseResearchBonus (client);
			bOther = DataHelper.HorseOtherBonus (castleData, client);
			total = DataHelper.HorsePerHour (castleData, client);
			break;
		case BuildingManager.ELEPHANT_FACTORY_TYPE:
			uiPrefab = "UI/ElephantFactoryInfoDetailUI";
			baseVal = DataHelper.ElephantFactoryBonus (castleData);
			bHero = DataHelper.ElephantCheSuBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.ElephantResearchBonus (client);
			bOther = DataHelper.ElephantOtherBonus (castleData, client);
			total = DataHelper.ElephantPerHour (castleData, client);
			break;
		case BuildingManager.SHIP_FACTORY_TYPE:
			uiPrefab = "UI/ShipFactoryInfoDetailUI";
			baseVal = DataHelper.ShipFactoryBonus (castleData);
			bHero = DataHelper.ShipCheSuBonus (castleData, client);
			bBuilding = 0;
			bResearch = DataHelper.ShipResearchBonus (client);
			bOther = DataHelper.ShipOtherBonus (castleData, client);
			total = DataHelper.ShipPerHour (castleData, client);
			break;
		}
		// The callback closes over the locals set above, so they hold the values computed at call
		// time; closing the dialog only releases it.
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingInfoDetailUI> (uiPrefab, (BuildingInfoDetailUI detailUI) => {
			detailUI.ShowInfo (castleData, baseVal, bTongTran, hTongTran, bHero, hHero, buildingData.Level, bBuilding, bResearch, bVIP, bOther, effectWorker, effectPop, total, () => {
				GameUI.Instance.ReleaseUI(detailUI);
			});
		});
	}

	/// <summary>
	/// Chooses the deploy prefab for the three building types that take workers.
	/// </summary>
	public void ShowDeployWorkers (CastleModel castleData, int buildingType, BuildingUI buildingUI) {
		BuildingModel buildingData = castleData.Buildings[buildingType];
		string uiPrefab = string.Empty;
		switch (buildingType) {
		case BuildingManager.FARM_TYPE:
			uiPrefab = "UI/FarmDeployWorkersUI";
			break;
		case BuildingManager.WORKSHOP_TYPE:
			uiPrefab = "UI/WorkshopDeployWorkersUI";
			break;
		case BuildingManager.TRAINING_GROUND_TYPE:
			uiPrefab = "UI/TrainingGroupDeployWorkersUI";
			break;
		}
		ClientModel client = ClientModel;
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingDeployWorkersUI> (uiPrefab, (BuildingDeployWorkersUI deployUI) => {
			// Free population is measured against the server's current time, and this object is
			// passed as the dialog's delegate.
			deployUI.Show (castleData, buildingData, castleData.RealFreePop (ClientModel.ServerNow, client), this, (workers) => {
				// The chosen worker count is sent to the server. Only on success is the building
				// refreshed and the dialog closed; on failure the dialog stays open.
				NET_FillWorkers (castleData.Id, buildingData.Id, workers, (bool success) => {
					if (success) {
						buildingUI.Refresh ();
						deployUI.Close();
					}
				});
			}, () => {
				// The second callback runs when the dialog closes and releases it, whether closing
				// came from success or cancel.
				GameUI.Instance.ReleaseUI(deployUI);
			});
		});
	}

	public void ShowExploreLand (CastleModel castleData, int buildingType, BuildingUI buildingUI) {
		BuildingModel buildingData = castleData.Buildings[buildingType];
		string uiPrefab = string.Empty;
		// Land already given to the building; a type not listed keeps 0 here.
		long landBuilding = 0;
		switch (buildingType) {
		case BuildingManager.FARM_TYPE:
			uiPrefab = "UI/FarmExploreLandUI";
			landBuilding = castleData.LandFarm;
			break;
		case BuildingManager.WORKSHOP_TYPE:
			uiPrefab = "UI/WorkshopExploreLandUI";
			landBuilding = castleData.LandWorkshop;
			break;
		case BuildingManager.HOUSE_TYPE:
			uiPrefab = "UI/HouseExploreLandUI";
			landBuilding = castleData.LandPresident;
			break;
		case BuildingManager.TRAINING_GROUND_TYPE:
			uiPrefab = "UI/TrainingGroupExploreLandUI";
			landBuilding = castleData.LandTrainingGroup;
			break;
		}

		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingExploreLandUI> (uiPrefab, (BuildingExploreLandUI exploreUI) => {
			// The dialog gets the lazily built hero list, the building's current land and the
			// castle's waste land. Its confirm callback returns the land amount and a hero id for
			// the request.
			exploreUI.Show (SelectHeroes, landBuilding, castleData.LandWaste, (land, heroId) => {
				// As with workers, the dialog is closed and the building refreshed only when the
				// server reports success.
				NET_ManageLand(castleData.Id, buildingData.Id, land, heroId, (bool success) => {
					if (success) {
						buildingUI.Refresh ();
						exploreUI.Close();
					}
				});
			}, () => {
				GameUI.Instance.ReleaseUI(exploreUI);
			});
		});

	}
	/// <summary>
	/// Builds the cost and effect preview for upgrading a building one level, opens the upgrade
	/// dialog, and sends the upgrade request when it is confirmed.
	/// </summary>
	public void ShowUpgradeBuilding (CastleModel castleData, int buildingType, BuildingUI buildingUI) {
		BuildingModel buildingData = castleData.Buildings[buildingType];
		// For every type except head quarter, the level requirement compares the head quarter's
		// level with the next level's HQLevel.
		BuildingModel playerLevelData = castleData.Buildings[BuildingManager.HEAD_QUARTER_TYPE];
		int effectFrom = 0;
		int effectTo = 0;
		int costGold = 0;
		int costFood = 0;
		int cash = 0;
		int hoacuong = 0;
		int buildTime = 0;
		int playerLevel = 0;
		int requireLevel = 0;
		string uiPrefab = string.Empty;
		switch (buildingType) {
		case BuildingManager.HEAD_QUARTER_TYPE:
			{
				uiPrefab = "UI/TuongPhuUpgradeUI";
				// The current level's entry supplies effectFrom. Costs, build time, requirement
				// and effectTo all come from the Level + 1 entry, the level the upgrade leads to.
				HQBuildingInfo buildingInfo = HQBuildingInfo.mapInfo[buildingData.Level];
				HQBuildingInfo buildingInfoNext = HQBuildingInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.ReduceBuildTime;
				effectTo = buildingInfoNext.ReduceBuildTime;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				// The head quarter instead checks the warlord level from GameModel against
				// NeedWarlordLv.
				playerLevel = this.ClientModel.GameModel.Level;
				requireLevel = buildingInfoNext.NeedWarlordLv;
				break;
			}
		case BuildingManager.FARM_TYPE:
			{
				uiPrefab = "UI/FarmUpgradeUI";
				FarmInfo buildingInfo = FarmInfo.mapInfo[buildingData.Level];
				FarmInfo buildingInfoNext = FarmInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.IncFoodProfit;
				effectTo = buildingInfoNext.IncFoodProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.WORKSHOP_TYPE:
			{
				uiPrefab = "UI/WorkshopUpgradeUI";
				WorkshopInfo buildingInfo = WorkshopInfo.mapInfo[buildingData.Level];
				WorkshopInfo buildingInfoNext = WorkshopInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.IncGoldProfit;
				effectTo = buildingInfoNext.IncGoldProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.HOUSE_TYPE:
			{
				uiPrefab = "UI/HouseUpgradeUI";
				PresidentInfo buildingInfo = PresidentInfo.mapInfo[buildingData.Level];
				PresidentInfo buildingInfoNext = PresidentInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.IncPopProfit;
				effectTo = buildingInfoNext.IncPopProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.TRAINING_GROUND_TYPE:
			{
				uiPrefab = "UI/TrainingGroupUpgradeUI";
				TrainingGroupInfo buildingInfo = TrainingGroupInfo.mapInfo[buildingData.Level];
				TrainingGroupInfo buildingInfoNext = TrainingGroupInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.IncPeasantProfit;
				effectTo = buildingInfoNext.IncPeasantProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.BARRACKS_TYPE:
			{
				uiPrefab = "UI/BarrackUpgradeUI";
				BarracksInfo buildingInfo = BarracksInfo.mapInfo[buildingData.Level];
				BarracksInfo buildingInfoNext = BarracksInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.SoLinhChieuMo;
				effectTo = buildingInfoNext.SoLinhChieuMo;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.WAREHOUSE_TYPE:
			{
				uiPrefab = "UI/WarehouseUpgradeUI";
				WarehouseInfo buildingInfo = WarehouseInfo.mapInfo[buildingData.Level];
				WarehouseInfo buildingInfoNext = WarehouseInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.Capacity;
				effectTo = buildingInfoNext.Capacity;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.SHIELD_FACTORY_TYPE:
			{
				uiPrefab = "UI/BlackSmithUpgradeUI";
				ShieldFactoryInfo buildingInfo = ShieldFactoryInfo.mapInfo[buildingData.Level];
				ShieldFactoryInfo buildingInfoNext = ShieldFactoryInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.ShieldProfit;
				effectTo = buildingInfoNext.ShieldProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.BOW_FACTORY_TYPE:
			{
				uiPrefab = "UI/BowFactoryUpgradeUI";
				BowFactoryInfo buildingInfo = BowFactoryInfo.mapInfo[buildingData.Level];
				BowFactoryInfo buildingInfoNext = BowFactoryInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.BowProfit;
				effectTo = buildingInfoNext.BowProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.HORSE_FACTORY_TYPE:
			{
				uiPrefab = "UI/StableUpgradeUI";
				HorseFactoryInfo buildingInfo = HorseFactoryInfo.mapInfo[buildingData.Level];
				HorseFactoryInfo buildingInfoNext = HorseFactoryInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.HorseProfit;
				effectTo = buildingInfoNext.HorseProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.ELEPHANT_FACTORY_TYPE:
			{
				uiPrefab = "UI/ElephantFactoryUpgradeUI";
				ElephantFactoryInfo buildingInfo = ElephantFactoryInfo.mapInfo[buildingData.Level];
				ElephantFactoryInfo buildingInfoNext = ElephantFactoryInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.ElephantProfit;
				effectTo = buildingInfoNext.ElephantProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.SHIP_FACTORY_TYPE:
			{
				uiPrefab = "UI/ShipFactoryUpgradeUI";
				ShipFactoryInfo buildingInfo = ShipFactoryInfo.mapInfo[buildingData.Level];
				ShipFactoryInfo buildingInfoNext = ShipFactoryInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.ShipProfit;
				effectTo = buildingInfoNext.ShipProfit;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.LAP_TYPE:
			{
				uiPrefab = "UI/ResearchUpgradeUI";
				LapInfo buildingInfo = LapInfo.mapInfo[buildingData.Level];
				LapInfo buildingInfoNext = LapInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.ReduceResearchTime;
				effectTo = buildingInfoNext.ReduceResearchTime;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		case BuildingManager.SPY_CENTER_TYPE:
			{
				uiPrefab = "UI/SpyCenterUpgradeUI";
				SpyCenterInfo buildingInfo = SpyCenterInfo.mapInfo[buildingData.Level];
				SpyCenterInfo buildingInfoNext = SpyCenterInfo.mapInfo[buildingData.Level + 1];
				effectFrom = buildingInfo.DiemThamBao;
				effectTo = buildingInfoNext.DiemThamBao;
				costGold = buildingInfoNext.CostGold;
				costFood = buildingInfoNext.CostFood;
				hoacuong = buildingInfoNext.CostHoaCuong;
				buildTime = buildingInfoNext.BuildTime;
				playerLevel = playerLevelData.Level;
				requireLevel = buildingInfoNext.HQLevel;
				break;
			}
		}
		// Table gold and build time are adjusted by DataHelper before display. These two lines
		// must run before the cash line so that cash is based on the adjusted gold and time; food
		// and hoacuong go in unadjusted.
		costGold = DataHelper.CostGoldUpgradeBuilding(costGold, ClientModel);
		buildTime = DataHelper.CostTimeUpgradeBuilding(buildTime, castleData, ClientModel);
		cash = DataHelper.CashToUpgradeBuilding(costFood, costGold, hoacuong, buildTime);
		GameUI.Instance.ShowUIWithOverlayBackgroundAsync<BuildingUpradeUI> (uiPrefab, (BuildingUpradeUI upgradeUI) => {
			upgradeUI.Show (castleData, buildingData.Level, effectFrom, effectTo, costGold, costFood, hoacuong, cash, buildTime, playerLevel, requireLevel, (upgradeCash) => {
				// An upgradeCash of 0 means paying with resources. Each needed resource is checked
				// locally, and the first check that fails returns without sending anything.
				if (upgradeCash == 0) { // Upgrade by resources
					// A cost of 0 skips its check entirely, so free resources never block the
					// upgrade.
					if (costGold > 0 && !UIHelper.CheckRequireGold(costGold, ClientModel.RealGold())) return;
					if (costFood > 0 && !UIHelper.CheckRequireFood(costFood, ClientModel.RealFood())) return;
					if (hoacuong > 0 && !UIHelper.CheckRequireItem(hoacuong, ClientModel.Inventory.GetItemCount(ItemInfo.ItemType.HOA_CUONG))) return;
				}
				// Requests the level just above the current one and passes the dialog's cash
				// amount. A nonzero amount skips the resource checks above.
				NET_UpgradeBuilding (castleData.Id, buildingData.Id, buildingData.Level+1, upgradeCash, (bool success) => {
					if (success) {
						buildingUI.Refresh ();
						upgradeUI.Close();
					}
				}, true);
			}, () => {
				// Runs when the upgrade dialog closes, releasing it back to GameUI.
				GameUI.Instance.ReleaseUI(upgradeUI);
			});

		});
	}
}
