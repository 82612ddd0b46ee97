/*
 * Forwards characterLimit, interactable and text straight to the referenced TMP_InputField, so
 * callers read and write that field through this component. input must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InputWSAWrapper : MonoBehaviour {

    public TMP_InputField input;
    public InputWSA inputWSA;

    public int characterLimit
    {
        get { return input.characterLimit; }
        set { input.characterLimit = value; }
    }

    public bool interactable
    {
        get { return input.interactable; }
        set { input.interactable = value; }
    }

    public string InputText
    {
        get { return input.text; }
        set { input.text = value; }
    }

    void Start () {		
	}
}
