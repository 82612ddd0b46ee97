/*
 * Main dialog for one castle building. Show picks the building by type from the castle, fills in
 * its name, image, function name, level, effect, land, workers and assigned hero, and plays a
 * random building sound. Buttons forward to the IBuildingUIDelegate with the castle, the building
 * id and this dialog. OnUIRefresh reruns Refresh when the building's Version changes, and
 * otherwise ticks the upgrade countdown at most once per whole second of Time.time. SkipUpgrade
 * offers the cash-based and item-based ways to shorten an upgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using TMPro;

public class BuildingUI : UIController
{
    // inspector params
    public TextMeshProUGUI buildingName;
    public Image buildingImage;
    public TextMeshProUGUI buildingLevel;
    public TextMeshProUGUI effectIncVal;
    public GameObject groupTimer;
    public TextMeshProUGUI timer;
    public GameObject buttonUpgrade;
    public TextMeshProUGUI landBuilding;
    public TextMeshProUGUI workers;
    public TextMeshProUGUI funcName;
    public HeroAssignDetail heroExecute;
    public GameObject objLevelMax;
    
    // member
    private DialogAnim dialogAnim;
    private int preSec;
    /// <summary>
    /// True while an upgrade countdown may be running; RefreshTimer turns it off once none is, and
    /// only Refresh turns it back on.
    /// </summary>
    private bool runningTimer;
    private bool needRefreshTimer;
    private int versionBuilding;

    // data
    protected BuildingModel buildingData;
    public CastleModel CastleData
    {
        get;
        private set;
    }
    private IBuildingUIDelegate dataSource;
    private string effectValFormatStr;

    public List<AudioClip> sounds;



    // method
    public void Show(CastleModel castle, int type, IBuildingUIDelegate source, System.Action onClose)
    {
        CastleData = castle;
        buildingData = CastleData.Buildings[type];

        dialogAnim.PlayShow(onClose);
        dataSource = source;


        List<FuncInfo> list = new List<FuncInfo>(FuncInfo.mapInfo.Values);
        // The function label uses the first FuncInfo tied to this building id.
        FuncInfo func = list.Find((FuncInfo item) => { return item.Building == buildingData.Id; });
        funcName.text = func.Name;

        buildingName.text = UIHelper.BuildingName(buildingData.Id);
        buildingImage.sprite = UIHelper.GetBuildingImage(buildingData.Id);
        Refresh();
        RefresHero();

        //audio
        if (sounds.Count == 0)
        {
            // Loaded only when the list is empty, so clips set in the Inspector or loaded on an
            // earlier Show are kept.
            sounds = CaldaRenAssets.GetBuildingSounds(buildingData.Id);
        }

        // Random.Range with ints excludes the upper bound, so the index stays within the list.
        int randIndex = UnityEngine.Random.Range(0, sounds.Count);        
        GameFlow.Instance.PlayCastleSfx(sounds[randIndex]);
    }

    public void Clean()
    {
        CastleData = null;
        buildingData = null;
        dataSource = null;
    }

    public void ChangeHero()
    {
        dataSource.ShowAssignHero(CastleData, buildingData.Id, this);
    }

    public void Close()
    {
        dialogAnim.Close();
    }

    public void ShowInfoDetail()
    {
        dataSource.ShowInfoDetail(CastleData, buildingData.Id, this);
    }

    public void ShowDeployWorkers()
    {
        dataSource.ShowDeployWorkers(CastleData, buildingData.Id, this);
    }

    public void ShowExploreLand()
    {
        dataSource.ShowExploreLand(CastleData, buildingData.Id, this);
    }

    public void ShowUpgradeBuilding()
    {
        dataSource.ShowUpgradeBuilding(CastleData, buildingData.Id,this);
    }

    public void SkipUpgrade()
    {
        // The skip dialog gets the current finish time plus four callbacks: pay cash for the whole
        // remaining time, use owned items, buy a speed-up from the shop, and release the dialog on
        // close.
        GameUI.Instance.ShowUIWithOverlayBackgroundAsync<SkipTimeItemUI>("UI/SkipTimeItemUI", (SkipTimeItemUI skiptimeUI) =>
       {
           skiptimeUI.Show(buildingData.UpgradeFinishedAt,
               delegate ()
               {
                   // The remaining time and its cash price are computed when this option is
                   // chosen, not when the dialog opened.
                   int remainTime = buildingData.UpgradeTimer(ClientModel.ServerNow);
                   int cash = DataHelper.CashToSkipUpgradeBuilding(remainTime);

                   GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(121), cash, null, (ConfirmCashUI confirmUI) =>
                   {
                       GameFlow.Instance.NET_SkipUpgradeBuilding(CastleData.Id, buildingData.Id, cash, (bool success) =>
                       {
                           if (success)
                           {
                               Refresh();
                               confirmUI.Close();
                               skiptimeUI.Close();
                           }
                       });
                   });
               },
               delegate (int itemId, int itemCount, Action usedCb)
               {
                   GameFlow.Instance.NET_BuyReduceCooldown(0, 0, 0, CastleData.Id, buildingData.Id, itemId, itemCount, (bool success) =>
                   {
                       if (success)
                       {
                           skiptimeUI.Refresh(buildingData.UpgradeFinishedAt);
                       }
                       // The item callback is told the use finished whether or not the request
                       // succeeded.
                       usedCb();
                   });
               },
               delegate (int shopId)
               {
                   // The price comes from the shop table entry chosen in the skip dialog.
                   int cash= ShopInfo.mapInfo[shopId].Cash;
                   GameUI.Instance.ShowConfirmCash(TextData.getClientText(119), TextData.getClientText(121), cash, null, (ConfirmCashUI confirmUI) =>
                   {
                       GameFlow.Instance.NET_BuyReduceCooldown(shopId, cash, 0, CastleData.Id, buildingData.Id, 0, 1, (bool success) =>
                       {
                           if (success)
                           {
                               skiptimeUI.Refresh(buildingData.UpgradeFinishedAt);
                               confirmUI.Close();
                           }
                       });
                   });
               }, () =>
               {
                   GameUI.Instance.ReleaseUI(skiptimeUI, true);
               });
       });
    }
    

    public void Refresh()
    {
        // Stored before drawing, so OnUIRefresh only redraws again after the building's Version
        // changes.
        versionBuilding = buildingData.Version;
        buildingLevel.text = string.Format("Lv.{0}", buildingData.Level);

        float effectIncVal = dataSource.EffectIncVal(CastleData, buildingData.Id);
        // Values of 1000 or more are truncated to int and number-formatted, while smaller ones are
        // printed as is: 1234.5 shows as the formatted 1234, and 12.5 as 12.5.
        this.effectIncVal.text = string.Format(effectValFormatStr, effectIncVal >= 1000 ? StringHelper.FormatNumber((int)effectIncVal) : effectIncVal.ToString());

        // Level 15 is treated as the cap: the max marker shows at 15, and the upgrade button is
        // hidden from 15 on.
        objLevelMax.SetActive(buildingData.Level == 15);
        // Re-arms the countdown check, since a change may have started an upgrade.
        runningTimer = true;
        RefreshTimer();

        if (this.landBuilding != null)
        {
            this.landBuilding.text = StringHelper.FormatNumber(dataSource.BuildingLands(CastleData, buildingData.Id));
        }

        if (this.workers != null)
        {
            long max = dataSource.BuildingWorkers(CastleData, buildingData.Id);
            this.workers.text = string.Format("{0}/{1}", StringHelper.FormatNumber(buildingData.RealWorkers), StringHelper.FormatNumber(max));
        }
    }

    public void RefresHero()
    {
        // A Staff value of 0 or less means no hero is assigned, shown with proficiency 0.
        HeroModel hero = buildingData.Staff <= 0 ? null : GameFlow.Instance.ClientModel.GetHero(buildingData.Staff);
        heroExecute.ShowHero(hero);
        heroExecute.SetProficiency(hero != null ? hero.Func.Proficiency : 0);
    }

    private void RefreshTimer()
    {
        // Stamped on each call, so OnUIRefresh waits for the next whole second before calling
        // again.
        preSec = (int)Time.time;
        if (runningTimer)
        {
            int time = buildingData.UpgradeTimer(ClientModel.ServerNow);
            // A non-negative timer means an upgrade is in progress. A negative one stops further
            // checks and shows the upgrade button if the level is below 15.
            this.runningTimer = time >= 0;
            groupTimer.SetActive(time >= 0);
            this.buttonUpgrade.SetActive(time < 0 && buildingData.Level < 15);
            if (time >= 0)
            {
                timer.text = UIHelper.RunningTimer(time);
            }
        }
    }

    public override void OnUIActive()
    {
        if (needRefreshTimer)
        {
            needRefreshTimer = false;
            RefreshTimer();
        }
    }

    public override void OnUIDeactive()
    {
        needRefreshTimer = true;
    }

    // unity message
    private void Awake()
    {
        dialogAnim = GetComponent<DialogAnim>();
        effectValFormatStr = effectIncVal.text;
    }

    public override void OnUIRefresh()
    {
        // A version change redraws everything, including the timer; otherwise only the timer is
        // updated.
        if (versionBuilding != buildingData.Version)
        {
            Refresh();
        }
        else
        {
            int currentSec = (int)Time.time;
            if (currentSec != preSec)
            {
                RefreshTimer();
            }
        }
    }
}
