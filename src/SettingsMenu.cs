/*
 * UI callbacks apply a quality level, store mouse sensitivity in PlayerPrefs for OnStart to read,
 * and set the mixer's exposed ses parameter.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audiomix;


    public void SetQuality(int qualityindex)
    {
        QualitySettings.SetQualityLevel(qualityindex);
    }
    public void setMouseSens(float value)
    {
        PlayerPrefs.SetFloat("MouseSensitivity", value);
    }
    public void setVolume(float value)
    {
        audiomix.SetFloat("ses", value);
    }
}
