/*
 * Handles the level-failed buttons: restart reloads the current scene, and home shows a Unity ad
 * when one is ready before loading the main menu. Both hide the banner and restore normal time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameFailScript : MonoBehaviour {

    public Transform cars;

    void Start ()
    {
	
	}

    public void RestartButtonClicked()
    {
		FindObjectOfType<GoogleMobileAdsDemoScript>().HideBannerMediumRectangle();
        Time.timeScale = 1.0f;
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HomeButtonClicked()
    {
		FindObjectOfType<GoogleMobileAdsDemoScript>().HideBannerMediumRectangle();
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Time.timeScale = 1.0f;
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
        }

        Application.LoadLevel("MainMenu");
    }

}
