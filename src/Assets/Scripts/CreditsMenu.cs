/*
 * Button handlers that open outside social, web and store pages through Application.OpenURL, and
 * one that hides the system popup.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour {
	
	public GameObject systemPopup;
	
	private void GoToTwitter()
	{
		Application.OpenURL("http://twitter.com/ExampleGames");
	}
	
	private void GoToFacebook()
	{
		Application.OpenURL("https://www.facebook.com/examplegames");
	}
	
	private void GoToWebpage()
	{
		Application.OpenURL("http://www.examplegames.example");
	}
	
	private void MoreGames()
	{
		Application.OpenURL("http://itunes.com/apps/examplegames");
	}
	
	private void HideSystemPopup()
	{
		systemPopup.SetActive(false);
	}
}
