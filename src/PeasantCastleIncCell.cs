/*
 * Fills one row with a castle's name, its peasants gained per hour, the hero assigned to building
 * 5, and that building's workers against their maximum.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PeasantCastleIncCell : MonoBehaviour {
	public TextMeshProUGUI castleName;
	public TextMeshProUGUI peasantsInc;
	public TextMeshProUGUI workers;
	public RawImage assignedHero;
	public GameObject objGroupHero;
	
	//property
	public int Index { get; private set; }
	
	//method
	public void Show(int index, CastleModel castle) {
		Index = index;
		castleName.text = castle.CastleInfo.Name;
		long inc = DataHelper.PeasantPerHour(castle, GameFlow.Instance.ClientModel);
		peasantsInc.text = string.Format("+{0}/h", Utility.StringHelper.FormatNumber(inc));

		//avatar, worker
		BuildingModel building = castle.Buildings[5];
		// Staff is used as the hero id for the icon. When it is 0 the hero group is hidden and the
		// icon is left unchanged.
		objGroupHero.SetActive(building.Staff > 0);
		if(building.Staff > 0) {
			Texture texture = UIHelper.GetHeroIcon(building.Staff);
			assignedHero.texture = texture;
		}
		// The maximum comes from the building level and the castle's LandTrainingGroup.
		long maxWorker = DataHelper.TrainingGroupWorkers(building.Level, castle.LandTrainingGroup);
		workers.text = string.Format("({0}/{1})", Utility.StringHelper.FormatNumber(building.RealWorkers), Utility.StringHelper.FormatNumber(maxWorker));
	}
}
