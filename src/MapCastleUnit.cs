/*
 * Drives one castle marker on the world map through locked, in-progress and occupied looks. Awake
 * reads the map entry for id, greys the name plate, bonus icon and building with the locked
 * material, and hides the flag and capital badge. It also keeps the building's editor sprite as
 * the capital sprite before swapping in normalSprite. ShowOccupiedCastle and ShowInProgressCastle
 * switch to the default material, set the flag and fighting markers, and record a number in
 * VersionCastle. While an occupied castle is upgrading, Update re-checks the remaining time once
 * per whole second through RefreshBuilding.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MapCastleUnit : MonoBehaviour
{
	public int id;
	public CastleModel Castle { get; private set; }

    public int InProgressCastle { get; private set; }
	/// <summary>
	/// Holds Castle.Version when occupied but the win count when in progress, so its meaning
	/// depends on Occupied.
	/// </summary>
	public int VersionCastle { get; private set; }

	public bool Occupied { get; private set; }

	public TextMeshProUGUI castleName;
	public Image building;
	public GameObject objFlag;
	public GameObject objMainCastle;
	public Image bonusResource;
    public Sprite normalSprite;
	
	Image backgroundName;
	/// <summary>
	/// The sprite set on building in the editor, captured in Awake before normalSprite replaces it,
	/// and shown only for the main castle.
	/// </summary>
	Sprite capitalSprite;
	bool isBuilding;
	int prevSec;
	GameObject castleFlag;

    public GameObject objReveal;
    public GameObject objFighting;
	public GameObject objBuilding;

	public void ShowCoLoaUnlocked()
	{
		objReveal.SetActive(true);
		building.material = CaldaRenAssets.UIDefaultMaterial;
		backgroundName.material = CaldaRenAssets.UIDefaultMaterial;
	}

	public void ShowOccupiedCastle(CastleModel castle, bool isMain=false)
	{
		Castle = castle;
		Occupied = true;

		// Disabled castle types keep the locked material and objReveal stays hidden, even though
		// the castle is marked occupied.
		if (!DataHelper.IsCastleDisabled(castle.CastleInfo.Type))
		{
			objReveal.SetActive(true);
			building.material = CaldaRenAssets.UIDefaultMaterial;
			backgroundName.material = CaldaRenAssets.UIDefaultMaterial;
			if (bonusResource != null)
			{
				bonusResource.material = CaldaRenAssets.UIDefaultMaterial;
			}
		}
		
		if (objMainCastle != null)
		{
			objMainCastle.SetActive(isMain);
		}
		if (objFlag != null)
		{
			objFlag.SetActive(true);
			// The flag prefab is loaded once per unit and then reused; its resource name is built
			// from the player's kingdom id.
			if(castleFlag == null) {
				castleFlag = Instantiate<GameObject>(Resources.Load<GameObject>("flags/castleflag" + GameFlow.Instance.ClientModel.KingdomInfo.id));
				castleFlag.transform.SetParent(objFlag.transform, false);
				castleFlag.transform.localPosition = Vector3.zero;
			}
			Vector3 p = objFlag.transform.localPosition;
			// Main castles use the taller capital sprite, so the flag sits higher.
			p.y = isMain ? 31 : 19;
			objFlag.transform.localPosition = p;
		}

		if (isMain)
		{
			building.sprite = capitalSprite;
			building.SetNativeSize();
		}

        if (objFighting != null) {
            objFighting.SetActive(false);
        }
		
		RefreshOccupied();
	}

    public void ShowInProgressCastle(int castleId, int winCount)
	{
		InProgressCastle = castleId;
		Occupied = false;

        // castleId must be a key of CastleInfo.mapInfo.
        if (!DataHelper.IsCastleDisabled(CastleInfo.mapInfo[castleId].Type)) {
			objReveal.SetActive(true);
			building.material = CaldaRenAssets.UIDefaultMaterial;
        	backgroundName.material = CaldaRenAssets.UIDefaultMaterial;
			if (bonusResource != null) {
				bonusResource.material = CaldaRenAssets.UIDefaultMaterial;
			}
        }
		
		if (objMainCastle != null)
		{
			objMainCastle.SetActive(false);
		}
        if (objFlag != null) {
            objFlag.SetActive(false);
        }

        if(normalSprite != null) {
            this.building.sprite = normalSprite;
            this.building.SetNativeSize();
        }

        RefreshInProgress(winCount);
	}

	public void RefreshOccupied()
	{
		VersionCastle = Castle.Version;
		RefreshBuilding();
	}

    public void RefreshInProgress(int winCount)
	{
		VersionCastle = winCount;
        
        if (objFighting != null)
		{
			// The fighting marker shows once at least one win is recorded; zero hides it.
			objFighting.SetActive(winCount > 0);
		}
	}

    void RefreshBuilding()
	{
		prevSec = (int)Time.time;
		bool prevBuilding = isBuilding;
		// Seconds until the upgrade ends. Zero still counts as building, so the marker stays for
		// one more tick, and the marker is only toggled when the state changes.
		int remainTimer = (int)(Castle.FinishedUpgradeAt - ClientModel.ServerNow);
		isBuilding = remainTimer >= 0;
		if (prevBuilding != isBuilding)
		{
			if (objBuilding != null)
			{
				objBuilding.SetActive(isBuilding);
			}
		}
	}
	
	void Awake()
    {
        // Runs before any Show call, so id must already be set in the editor and present in
        // CastleInfo.mapInfo.
        CastleInfo info = CastleInfo.mapInfo[id];
        castleName.text = info.Name;
        backgroundName = castleName.transform.parent.GetComponent<Image>();
        backgroundName.material = CaldaRenAssets.CastleLockedMaterial;
        if (bonusResource != null)
        {
            bonusResource.material = CaldaRenAssets.CastleLockedMaterial;
        }
        building.material = CaldaRenAssets.CastleLockedMaterial;
		
		if (objFlag != null)
		{
			objFlag.SetActive(false);
		}
		if (objMainCastle != null)
		{
			objMainCastle.SetActive(false);
		}

        capitalSprite = building.sprite;
        if (normalSprite != null) {
            this.building.sprite = normalSprite;
            this.building.SetNativeSize();
        }

        objReveal.SetActive(false);
    }
	
	void Update()
	{
		if (isBuilding)
		{
			int t = (int)Time.time;
			// Comparing whole-second values of Time.time makes RefreshBuilding run at most once
			// per second.
			if (t != prevSec)
			{
				RefreshBuilding();
			}
		}
	}
}
