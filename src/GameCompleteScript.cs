/*
 * Handles the level-complete buttons. Each one plays the click sound, restores normal time and
 * loads the next level, the same level or the main menu.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void NextButtonClicked()
    {
		FindObjectOfType<GoogleMobileAdsDemoScript>().HideBannerMediumRectangle();
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Time.timeScale = 1.0f;

        int Mode = PlayerPrefs.GetInt("SelectedMode");

        // The finished level is read with a default of 1, and the next level is saved before a
        // scene is chosen. After level 10 the stored value becomes 11 and GamePlay loads again;
        // after level 11 the main menu loads.
        int level = PlayerPrefs.GetInt("CurrentLevel", 1);

       

        PlayerPrefs.SetInt("CurrentLevel", level + 1);

        if (level <= 10)
        {
            Application.LoadLevel("GamePlay");

            Debug.Log ("Next button Clikc ,level loaded " + PlayerPrefs.GetInt("CurrentLevel", 1));
        }
        else
        {
            Application.LoadLevel("MainMenu");
        }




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
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Time.timeScale = 1.0f;
        FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
        FindObjectOfType<GoogleMobileAdsDemoScript>().HideBannerMediumRectangle();
        Application.LoadLevel("MainMenu");
    }
}
