/*
 * Groups controller entries, a nested UIVisibleData and a background image.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class UIVisibleData {
	public List<ActiveControllerData> ActiveControllers;
	public UIVisibleData HiddenData;
	public RawImage Background;

}
