/*
 * Drives a vehicle-selection screen that pages through four buses, lets the player buy locked ones
 * with saved cash, and starts gameplay with the chosen bus. The index currentBus runs from 1 to 4
 * and maps to the models Bus5–Bus8 and the info panels busInfo5–busInfo8. The arrow handlers swap
 * the shown pair, step the index, then call BusStatus to refresh the lock, the buy button and the
 * price. Ownership and cash live in PlayerPrefs under "BusNStatus" (1 means owned) and "UserCash".
 * Buying goes through BuyButtonClicked, then a confirm or not-enough-cash dialog, then the Yes, No
 * or OK handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BusSelectionScriptNew : MonoBehaviour
{

	public Text cashText;

	public GameObject BuyButton;
	public GameObject Locked;

	/// <summary>
	/// Price per bus, indexed by bus number minus 2: entry 0 is bus 2 and entry 2 is bus 4. Bus 1
	/// has no entry because it is always owned.
	/// </summary>
	public int[] busPrices;


	public Text BusPriceText;

	public GameObject BuyDialog;
	public GameObject NotEnoughCashDialog;

	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject VideoButton;

	public GameObject Bus5;
	public GameObject Bus6;
	public GameObject Bus7;
	public GameObject Bus8;
	

	public GameObject busInfo5;
	public GameObject busInfo6;
	public GameObject busInfo7;
	public GameObject busInfo8;
	

	/// <summary>
	/// Index of the bus on show, from 1 to 4; bus 1 is shown by Bus5 and busInfo5, and bus 4 by
	/// Bus8 and busInfo8.
	/// </summary>
	int currentBus;

	public GameObject unlockAll;

     public Transform Cam;

	private float[] myval;
	private float[] myxval;
	private int currentlevel;


	void Awake()
	{
		// GetInt returns 0 when no cash has been saved yet, so a new player sees 0.
		cashText.text = " " + PlayerPrefs.GetInt ("UserCash");
	}
	// Use this for initialization
	void Start ()
	{
		currentBus = 1;


		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);

		// Restores normal time so the screen runs even if time was paused on entry.
		Time.timeScale = 1f;
		HideAllBuses ();
		HideAllInfo ();
		busInfo5.SetActive (true);

			Bus5.SetActive (true);
	}

	public void UnLockEveryThing()
	{
		// Marks buses 2 to 5 as owned, then refreshes the lock display for the bus on show and
		// hides the unlock-all button.
		PlayerPrefs.SetInt ("Bus2Status", 1);
		PlayerPrefs.SetInt ("Bus3Status", 1);
		PlayerPrefs.SetInt ("Bus4Status", 1);
		PlayerPrefs.SetInt ("Bus5Status", 1);
	    BusStatus (currentBus);
		unlockAll.SetActive (false);
	}


	void HideAllInfo()
	{
		busInfo5.SetActive (false);
		busInfo6.SetActive (false);
		busInfo7.SetActive(false);
		busInfo8.SetActive(false);

		
	}

	// Update is called once per frame
	void Update ()
	{
	
		// Arrow visibility follows currentBus every frame. Left is hidden on bus 1 and right is
		// hidden on bus 4; both stay hidden while a buy dialog is open.
		bool dialogOpen = BuyDialog.activeSelf || NotEnoughCashDialog.activeSelf;
		if (currentBus == 1 || dialogOpen)
		{
			leftButton.SetActive (false);
		}
		else
		{
			leftButton.SetActive (true);
		}

		if (currentBus == 4 || dialogOpen)
		{
			rightButton.SetActive (false);
		}
		else
		{
			rightButton.SetActive (true);
		}

		// The rewarded-video button is shown only while the ad service reports an ad ready.
		VideoButton.SetActive (Advertisement.IsReady ());
	}
	public void BackButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		Application.LoadLevel ("LevelSelection");

	}

	public void LeftButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		// Shows the previous bus's model and panel before the index moves; from bus 3, for
		// example, Bus6 and busInfo6 appear and currentBus becomes 2.
		if (currentBus == 1)
		{
		}
		else if (currentBus == 2)
		{
			HideAllBuses ();
			Bus5.SetActive (true);
		
			HideAllInfo ();
			busInfo5.SetActive (true);
		}
		else if (currentBus == 3)
		{
			HideAllBuses ();
			Bus6.SetActive (true);
		
			HideAllInfo ();
			busInfo6.SetActive (true);
		}

		else if (currentBus == 4)
		{
			HideAllBuses ();
			Bus7.SetActive (true);
		
			HideAllInfo ();
			busInfo7.SetActive (true);

		}
		
		else if (currentBus == 5)
		{
			Bus8.SetActive (true);
		
			HideAllInfo ();
			busInfo8.SetActive (true);
		}




		// Left from bus 1 wraps the index to 4, while Update keeps the left arrow hidden on bus 1.
		if (currentBus == 1)
		{
			currentBus = 4;
		}
		else
		{
			currentBus--;
		}
		BusStatus(currentBus);
	}

	void HideAllBuses()
	{
		Bus5.SetActive (false);
		Bus6.SetActive (false);
		Bus7.SetActive(false);
		Bus8.SetActive(false);
		
	}

	public void RightButtonClicked()
	{


		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		// Shows the next bus before the index moves; from bus 1, Bus6 and busInfo6 appear and
		// currentBus becomes 2.
		if (currentBus == 1)
		{
			HideAllBuses ();
			Bus6.SetActive (true);

			HideAllInfo ();
			busInfo6.SetActive (true);

		}
		else  if (currentBus == 2)
		{
			HideAllBuses ();
			Bus7.SetActive (true);

			HideAllInfo ();
			busInfo7.SetActive (true);
		}
		
		else  if (currentBus == 3)
		{
			HideAllBuses ();
			Bus8.SetActive (true);

			HideAllInfo ();
			busInfo8.SetActive (true);
		}





		// Right from bus 4 wraps the index to 1, while Update keeps the right arrow hidden on bus
		// 4.
		if (currentBus == 4)
		{
			currentBus = 1;
		}
		else
		{
			currentBus ++;
		}
		BusStatus(currentBus);
		
	}

	void Cheat()
	{

		for(int i=1;i<6;i++)
		{

			PlayerPrefs.SetInt("Bus"+i+"Status",1);
		}


	}
	/// <summary>
	/// Bus 1 is always shown unlocked. Any other bus reads "BusNStatus": 0 shows the lock, the buy
	/// button and the price, and 1 hides them. For bus 3 at 0, the label reads busPrices[1]
	/// followed by "XP". A stored value other than 0 or 1 leaves the UI unchanged.
	/// </summary>
	void BusStatus (int busNumber)
	{
		if(busNumber!=1)
		{
			int status = PlayerPrefs.GetInt("Bus" + (busNumber) + "Status");


			if (status == 0)
			{
				Locked.SetActive(true);
			    BuyButton.SetActive(true);


				BusPriceText.text = busPrices[busNumber - 2]+"XP";

			}
			else if (status == 1)
			{
				Locked.SetActive(false);
				BuyButton.SetActive(false);
				BusPriceText.text = string.Empty;

			}
		
		}

		else if(busNumber == 1)
		{
			Locked.SetActive(false);
			BuyButton.SetActive(false);
			BusPriceText.text = string.Empty;
		}


	}
	
	public void BuyButtonClicked()
	{

		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		int cash = PlayerPrefs.GetInt ("UserCash");

		// Expects currentBus to be 2 or higher, since bus 2 is price entry 0. Either dialog hides
		// the lock, the buy button and the arrows until the player answers it.
		if (cash >= busPrices [currentBus - 2])
		{
			BuyDialog.SetActive (true);
			HideLockedButtons ();
		} else
		{
			NotEnoughCashDialog.SetActive (true);
			HideLockedButtons ();
		}
	}

	void HideLockedButtons()
	{
		BuyButton.SetActive (false);
		Locked.SetActive (false);
		leftButton.SetActive (false);
		rightButton.SetActive (false);
	}

	/// <summary>
	/// The bus is still locked after a No or OK answer, so the lock, the buy button and the arrows
	/// come back.
	/// </summary>
	void ShowLockedButtons()
	{
		BuyButton.SetActive (true);
		Locked.SetActive (true);
		leftButton.SetActive (true);
		rightButton.SetActive (true);
	}

	

	public void OkButtonNotEnoughCash()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		NotEnoughCashDialog.SetActive (false);
		ShowLockedButtons ();
	}

	public void NoButtonClickedBuyDialog()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		BuyDialog.SetActive (false);
		ShowLockedButtons ();
	}

	/// <summary>
	/// The arrows return, but the lock and buy button stay hidden, which matches a bus that is now
	/// owned. The price is subtracted from the saved cash and the label is updated.
	/// </summary>
	public void YesButtonClickedBuyDialog()
	{

		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		BuyDialog.SetActive (false);
		leftButton.SetActive (true);
		rightButton.SetActive (true);
		PlayerPrefs.SetInt ("Bus" + currentBus + "Status", 1);
		int cash = PlayerPrefs.GetInt ("UserCash");

		cash -= busPrices [currentBus - 2];
		
		
		
		
		PlayerPrefs.SetInt ("UserCash", cash);
		
		cashText.text = cash + string.Empty;
	}
	
	
	public void nextButtonClicked()
	{

	}


	public void SelectButtonClicked()
	{
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		int status = PlayerPrefs.GetInt("Bus" + (currentBus) + "Status");

		// Bus 1 can be chosen without any stored status. Any other bus must be owned, or the buy
		// flow starts instead.
		if (status == 1 || currentBus == 1)
		{
			PlayerPrefs.SetInt("SelectedBus", currentBus);
            int mode = PlayerPrefs.GetInt("SelectedMode");
			GameObject.Find("Loading").GetComponent<Image>().enabled = true ;
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowBannerMediumRectangle();

			// Leaves the interstitial and banner on screen for four seconds while the loading
			// image shows; then CallNexttoGamePlay hides the banner and loads GamePlay.
			Invoke("CallNexttoGamePlay",4f);



		}
		else
		{
			BuyButtonClicked();
		}

	}

	public void ShowRewardedAd()
	{

		// HandleShowResult receives the outcome once the rewarded video ends.
		var options = new ShowOptions{resultCallback = HandleShowResult};
		
		
		Debug.Log(Advertisement.IsReady(placementId));
		
		
		Advertisement.Show(placementId, options);
	}


	private const string placementId = "rewardedVideo";



	
	void HandleShowResult(ShowResult result)
	{
		
		
		switch (result)
		{
		// Only a finished video pays out, adding 500 to the saved cash, so 1200 becomes 1700.
		// Skips and failures only log.
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			
			int cash = PlayerPrefs.GetInt ("UserCash");
			
			
			cash = cash + 500;
			
			PlayerPrefs.SetInt ("UserCash", cash);
			
			cashText.text = cash + string.Empty;
			
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
		
		
		
		
		
	}

	void CallNexttoGamePlay()
	{
		FindObjectOfType<GoogleMobileAdsDemoScript>().HideBannerMediumRectangle();
		currentlevel = PlayerPrefs.GetInt ("CurrentLevel");
		
		Application.LoadLevel ("GamePlay");

	}
}
