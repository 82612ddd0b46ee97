/*
 * Gives the sibling RawImage the shared unlit texture material in Awake, then removes this
 * component in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlitTextureBackground : MonoBehaviour
{
	void Awake()
	{
		var rawImg = GetComponent<RawImage>();
		rawImg.material = CaldaRenAssets.UnlitTextureMaterial;
		rawImg.SetMaterialDirty();

	}

	void Start()
	{
		Destroy(this);
	}
}
