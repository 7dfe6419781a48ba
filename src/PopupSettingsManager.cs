/*
 * A settings popup that copies three toggles into GameOption flags and saves each one to
 * PlayerPrefs as a string. Each time the popup is enabled, it looks up the sound manager again and
 * sets the toggles from the current GameOption values.
 */
using QuameNex;
using UnityEngine;

public class PopupSettingsManager : MonoBehaviour
{
    private SoundManager mSoundManager;

    [SerializeField]
    private UIToggle uiToggleBGM;

    [SerializeField]
    private UIToggle uiToggleFX;
	
	[SerializeField]
	private UIToggle uiToggleAndroidKeyboard;

	private void OnEnable()
	{
        mSoundManager = ComponentUtility.Find<SoundManager>(ObjectNames.m_SoundManager);

        uiToggleBGM.value = GameOption.mBackgroundSound;
        uiToggleFX.value = GameOption.mEffectSound;
		uiToggleAndroidKeyboard.value = GameOption.isUseAndroidKeyboard;
	}

    #region Event
    public void OnChangeValueToggleBGM()
    {
        GameOption.mBackgroundSound = uiToggleBGM.value;
        if (GameOption.mBackgroundSound)
        {
            // Saved as "true", then BGM restarts the track named in SoundData.mPlayBGMStr and
            // raises the volume; switching off saves "false" and stops playback.
            PlayerPrefs.SetString( "BGOption", "true" );
            mSoundManager.BGMStart( SoundData.mPlayBGMStr );
            mSoundManager.BGSoundVolumUp();
        }
        else if(!GameOption.mBackgroundSound)
        {
	        PlayerPrefs.SetString( "BGOption", "false" );
	        mSoundManager.BGMStop();
        }
    }

    public void OnChangeValueToggleFX()
    {
        GameOption.mEffectSound = uiToggleFX.value;
        if (GameOption.mEffectSound)
        {
            // Sound effects are gated through the static KJCustomPlaySound.enablePlaySound flag,
            // and the choice is saved under "ESOption".
            KJCustomPlaySound.enablePlaySound = true;
            PlayerPrefs.SetString("ESOption", "true");
        }
        else if (!GameOption.mEffectSound)
        {
            KJCustomPlaySound.enablePlaySound = false;
            PlayerPrefs.SetString("ESOption", "false");
        }
    }
    
    public void OnChangeValueAndroidKeyboard()
    {
        GameOption.isUseAndroidKeyboard = uiToggleAndroidKeyboard.value;
        // bool.ToString saves "True" or "False", capitalised unlike the lowercase values used for
        // the other two keys.
        PlayerPrefs.SetString("AKOption", uiToggleAndroidKeyboard.value.ToString());
    }

    #endregion
}
