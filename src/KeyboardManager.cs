/*
 * On-screen keyboard that shows one of three key layouts and forwards key presses to callbacks
 * given by its owner. SetButtonCallbackDelegate stores seven delegates; each OnClick handler calls
 * its delegate only when it is set, and the letter handlers pass the pressed button's GameObject
 * name as the key. The change button cycles lowercase, uppercase and special letters, showing one
 * layout and relabelling itself.
 */
using UnityEngine;

public class KeyboardManager : MonoBehaviour {
	
	/// <summary>
	/// Texts shown on the change button to mark which layout is active.
	/// </summary>
	const string s_lowerCaseStr = "a";
	const string s_upperCaseStr = "A";
	const string s_specialLetters = "-!?";

	public enum KeyboardType{
		lowerCase,
		upperCase,
		specialLetters,
	}

	//컨트롤러 제작자 쪽에서 알려줄 델리게이트.
	delAlphabetClick			callbackAlphabet;
	delSpecialLettersClick		callbackSpecialLetters;
	delSubmitClick				callbackSubmit;
	delDeleteClick				callbackDelete;
	delSpaceClick				callbackSpace;
	delRepeatWordClick			callbackRepeatWord;
	delDefinitionClick			callbackDefinition;

	KeyboardType keyboardType;

	[SerializeField]
	GameObject goLowerCaseKeyboard;
	[SerializeField]
	GameObject goUpperCaseKeyboard;
	[SerializeField]
	GameObject goSpecialLettersKeyboard;

	[SerializeField]
	GameObject goKeyboardBlind;
	
	[SerializeField]
	UILabel uiLabelChangeButton;
	
	/// <summary>
	/// May be called before or after Start; a callback left null makes its key do nothing.
	/// </summary>
	public void SetButtonCallbackDelegate(  delAlphabetClick i_alphabet
	                                      , delSpecialLettersClick i_specialLetters
	                                      , delSubmitClick i_submit
	                                      , delDeleteClick i_delete
	                                      , delSpaceClick i_space
	                                      , delRepeatWordClick i_repeatword
	                                      , delDefinitionClick i_definition)
	{
		callbackAlphabet = i_alphabet;
		callbackSpecialLetters = i_specialLetters;
		callbackSubmit = i_submit;
		callbackDelete = i_delete;
		callbackSpace = i_space;
		callbackRepeatWord = i_repeatword;
		callbackDefinition = i_definition;
	}

	// Use this for initialization
	void Start () {
		// keyboardType must match the visible layout, because OnClickKeyboardTypeChangeButton
		// decides the next layout from it.
		keyboardType = KeyboardType.lowerCase;
		SetLowerCaseKeyboard();
	}
	
	/// <summary>
	/// Shows or hides goKeyboardBlind without touching the current layout.
	/// </summary>
	public void KeyboardBlindControl(bool isBlind)
	{
		NGUITools.SetActive(goKeyboardBlind, isBlind);
	}
	
	void SetLowerCaseKeyboard()
	{
		NGUITools.SetActive(goLowerCaseKeyboard, true);
		NGUITools.SetActive(goUpperCaseKeyboard, false);
		NGUITools.SetActive(goSpecialLettersKeyboard, false);
		uiLabelChangeButton.text = s_lowerCaseStr;
	}
	
	void SetUpperCaseKeyboard()
	{
		NGUITools.SetActive(goLowerCaseKeyboard, false);
		NGUITools.SetActive(goUpperCaseKeyboard, true);
		NGUITools.SetActive(goSpecialLettersKeyboard, false);
		uiLabelChangeButton.text = s_upperCaseStr;
	}

	void SetSpecialLettersKeyboard()
	{
		NGUITools.SetActive(goLowerCaseKeyboard, false);
		NGUITools.SetActive(goUpperCaseKeyboard, false);
		NGUITools.SetActive(goSpecialLettersKeyboard, true);
		uiLabelChangeButton.text = s_specialLetters;
	}
	
	public void OnClickAlphabetButton()
	{
		// The key value is the button's GameObject name, so each key object has to be named with
		// the text it should send.
		string btnName = UIButton.current.name;

		if(callbackAlphabet != null)
		{
			callbackAlphabet(btnName);
		}
	}
	
	public void OnClickSpecialLettersButton()
	{
		string btnName = UIButton.current.name;
		
		if(callbackSpecialLetters != null)
		{
			callbackSpecialLetters(btnName);
		}
	}
	
	public void OnClickSubmitButton()
	{
		if(callbackSubmit != null)
		{
			callbackSubmit();
		}
	}
	
	public void OnClickDeleteButton()
	{
		if(callbackDelete != null)
		{
			callbackDelete();
		}
	}
	
	public void OnClickSpaceButton()
	{
		if(callbackSpace != null)
		{
			callbackSpace();
		}
	}
	
	public void OnClickRepeatWordButton()
	{
		if(callbackRepeatWord != null)
		{
			callbackRepeatWord();
		}
	}
	
	public void OnClickDefinitionButton()
	{
		if(callbackDefinition != null)
		{
			callbackDefinition();
		}
	}

	/// <summary>
	/// Cycle order is lowerCase, upperCase, specialLetters, then back to lowerCase, so three
	/// presses return to the start.
	/// </summary>
	public void OnClickKeyboardTypeChangeButton()
	{
		if(keyboardType == KeyboardType.lowerCase)
		{
			keyboardType = KeyboardType.upperCase;
			SetUpperCaseKeyboard();
		}
		else if(keyboardType == KeyboardType.upperCase)
		{
			keyboardType = KeyboardType.specialLetters;
			SetSpecialLettersKeyboard();
		}
		else if(keyboardType == KeyboardType.specialLetters)
		{
			keyboardType = KeyboardType.lowerCase;
			SetLowerCaseKeyboard();
		}
		
		Debug.Log(keyboardType);
	}
}
