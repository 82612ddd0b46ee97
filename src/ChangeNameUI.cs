/*
 * Name-change dialog: Confirm checks that the entered name is present, is 3 to 15 characters long
 * and is accepted by GameFlow. It then hands the filtered name to the callback given to Show. Each
 * failed check shows a message and leaves the dialog open.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class ChangeNameUI : UIController
{
	[SerializeField] public InputWSAWrapper inputName;

	Action<string> _onCreateRole;

	DialogAnim dialogAnim;

	#region Actions
	public void Show(Action<string> onChangeName, Action onClose)
	{
		dialogAnim.PlayShow(onClose);

		_onCreateRole = onChangeName;
	}

	public void Confirm()
	{
		if (string.IsNullOrEmpty(inputName.InputText))
		{
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(128), null);
			return;
		}

		// The length is measured on the raw input; filtering happens afterwards.
		int length = inputName.InputText.Length;
		if (length < 3 || length > 15)
		{
			//"Tên nhân vật phải từ 3 đến 15 ký tự."
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(129), null);

			return;
		}

		string name = UIHelper.FilterCharacters(inputName.InputText);

		bool isInvalidName = GameFlow.Instance.IsInvalidRoleName(name);
		if (isInvalidName)
		{
			//Tên chứa ký tự không hợp lệ.
			GameUI.Instance.ShowMessage(TextData.getClientText(63), TextData.getClientText(130), null);
			return;

		}
		// Confirm does not close the dialog itself; that is left to the callback.
		_onCreateRole(name);
	}

	public void Close()
	{
		dialogAnim.Close();
	}

	#endregion


	#region Unity
	void Awake()
	{
		dialogAnim = GetComponent<DialogAnim>();
	}

	#endregion
}
