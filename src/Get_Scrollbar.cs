/*
 * Binds one settings scrollbar to the single setting chosen by SetType_Scrollbar, copying the
 * bar's value into Statics and PlayerPrefs every frame, whether or not the bar moved. Volumes are
 * saved raw, but Statics scales music and sound by the general volume. Brightness and contrast are
 * also applied immediately to the lighting and the camera effect. SetValue_Scrollbar and
 * GetValue_Scrollbar let other code move or read the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Get_Scrollbar : MonoBehaviour {
    public Type_Scrollbar SetType_Scrollbar;
    public Scrollbar _scrollbar;

    public enum Type_Scrollbar
    {
        Volume_General, Volume_Musique, Volume_Sound, Luminosité, Contraste
    }

    // Use this for initialization
    void Start ()
    { 
    }
	
	// Update is called once per frame
	void Update ()
    {
        switch (SetType_Scrollbar)
        {
            case Type_Scrollbar.Volume_General:
                Statics.VolumeGeneral = _scrollbar.value;
                PlayerPrefs.SetFloat("VolGeneral", _scrollbar.value);
                break;

            case Type_Scrollbar.Volume_Musique:
                Statics.VolumeMusique = _scrollbar.value;
                // Example: a music bar at 0.5 with general volume 0.8 gives Statics.VolumeMusique
                // 0.4, while PlayerPrefs keeps 0.5.
                Statics.VolumeMusique *= Statics.VolumeGeneral;
                PlayerPrefs.SetFloat("VolMusique", _scrollbar.value);
                break;

            case Type_Scrollbar.Volume_Sound:
                Statics.VolumeSound =_scrollbar.value;
                Statics.VolumeSound *= Statics.VolumeGeneral;
                PlayerPrefs.SetFloat("VolSound", _scrollbar.value);
                break;

            case Type_Scrollbar.Luminosité:
                // The bar is scaled by 5, so 0.5 gives ambient intensity 2.5, the same as the
                // default in ActiveMenu_IG. The scaled value is what gets saved and what
                // ActiveMenu_IG reads back.
                RenderSettings.ambientIntensity = _scrollbar.value * 5;
                Statics.Luminosite = _scrollbar.value;
                PlayerPrefs.SetFloat("Brightness", RenderSettings.ambientIntensity);
                DynamicGI.UpdateEnvironment();
                print(RenderSettings.ambientIntensity);
                PlayerPrefs.Save();
                break;

            case Type_Scrollbar.Contraste:
                if (Menu.getMenu.SetType_Game == Menu.Type_Game.Solo)
                {
                    // Contrast maps the bar through (value - 0.25) * 2, so 0.25 gives 0 and 1
                    // gives 1.5. The saved value is this intensity, not the bar position.
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity = (_scrollbar.value - .25f) * 2;
                    Statics.Contraste = _scrollbar.value;
                    PlayerPrefs.SetFloat("Contrast", Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity);
                    PlayerPrefs.Save();
                }
                else if (Menu.getMenu.SetType_Game == Menu.Type_Game.Coop)
                {
                    // In Coop the same intensity goes to the main camera and to Menu.getMenu._cam.
                    // The saved Contrast key ends up holding the second camera's value.
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity = (_scrollbar.value - .25f) * 2;
                    PlayerPrefs.SetFloat("Contrast", Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity);
                    Menu.getMenu._cam.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity = (_scrollbar.value - .25f) * 2;
                    Statics.Contraste = _scrollbar.value;
                    PlayerPrefs.SetFloat("Contrast", Menu.getMenu._cam.GetComponent<UnityStandardAssets.ImageEffects.ContrastEnhance>().intensity);
                    PlayerPrefs.Save();
                }
                break;
        }
    }

    public void SetValue_Scrollbar (float _value)
    {
        _scrollbar.value = _value;
    }

    public float GetValue_Scrollbar()
    {
        return _scrollbar.value;
    }
}
