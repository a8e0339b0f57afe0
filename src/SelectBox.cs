/*
 * Lets the player cycle a video setting through a list of label/config pairs. Start selects the
 * entry matching the current config and stays at 0 if none matches. Each change writes the config
 * value immediately; ApplySettings applies it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class VideoSettingValues
{
    public string visibleValue;
    public string configValue;
}

public class SelectBox : MonoBehaviour 
{
	[SerializeField]
	VideoSettingValues[] _values;

	[SerializeField]
	Text _valText;

	[SerializeField]
	String _videoSetting;

	int _currentVal = 0;

	void Start () 
	{
		for (int i = 0; i < _values.Length; i++)
		{
			if (_values[i].configValue == Settings.clientcfg["Video"][_videoSetting].Value)
			{
				_currentVal = i;
				break;
			}				
		}
		
		SetValues();		
	}

	public void ChangeValue(bool forward)
	{		
		if (forward)		
			_currentVal++;
		
		else
			_currentVal--;

		// The index wraps at both ends. With 3 values, moving forward from 2 gives 0, and moving
		// back from 0 gives 2.
		if (_currentVal > _values.Length-1)			
			_currentVal = 0;
		
		if (_currentVal < 0)
			_currentVal = _values.Length-1;		

		SetValues();        
	}

	void SetValues()
	{
		_valText.text = _values[_currentVal].visibleValue;
		Settings.clientcfg["Video"][_videoSetting].Value = _values[_currentVal].configValue;
	}

	public void ApplySettings()
	{
        Settings.ApplyVideoSettings();
	}

}
