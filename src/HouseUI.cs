/*
 * Shows a castle's current and maximum population while its building panel is open. Maximum
 * population is redrawn only when the castle object or its version changes. Current population
 * depends on server time, so between those changes it is redrawn at most once per
 * CaldaRenSettings.RefreshDataRate.
 */
using UnityEngine;
using Utility;
using TMPro;

public class HouseUI : MonoBehaviour, IActiveUIListener, IRefreshUIListener
{
	public TextMeshProUGUI currentPop;
	public TextMeshProUGUI maxPop;
	BuildingUI buildingUI;
	int versionCastle;
	CastleModel castelData;
	float nextRefreshDataTime;

	public void AddPop()
	{
	}

	void Refresh(bool versionUpdate)
	{
		var curPop = buildingUI.CastleData.RealPop(ClientModel.ServerNow, GameFlow.Instance.ClientModel);
		nextRefreshDataTime = Time.time + CaldaRenSettings.RefreshDataRate;
		castelData = buildingUI.CastleData;
		if (versionUpdate)
		{
			versionCastle = buildingUI.CastleData.Version;
			maxPop.text = DataHelper.HousePop(buildingUI.CastleData).FormatNumber();
		}
		currentPop.text = curPop.FormatNumber();
	}

	void Awake()
	{
		buildingUI = GetComponent<BuildingUI>();
		buildingUI.RegisterActiveListener(this);
		buildingUI.RegisterRefreshListener(this);
	}

	public void OnStartUI(UIController controller)
	{
		Refresh(true);
	}

	public void OnActiveUI(UIController controller)
	{
		// A different castle object triggers a full redraw, and OnRemoveUI nulls the cache so that
		// reopening with a castle redraws.
		if (castelData != buildingUI.CastleData && buildingUI.CastleData != null)
		{
			Refresh(true);
		}
	}

	public void OnDeactiveUI(UIController controller)
	{
	}

	public void OnRemoveUI(UIController controller)
	{
		versionCastle = 0;
		castelData = null;
	}

	public void OnRefreshUI(UIController controller)
	{
		if (versionCastle != buildingUI.CastleData.Version)
		{
			Refresh(true);
		}
		else if (nextRefreshDataTime < Time.time)
		{
			Refresh(false);
		}
	}
}
