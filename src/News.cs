/*
 * Fetches a four-line text file and a PNG banner from file names chosen per platform. It shows the
 * text on two TextMeshes and the image on a plane that slides up and down. Awake records the
 * resting y position and starts the text fetch. Moving the banner up starts the image download and
 * fetches the text again if www was cleared. Moving it down starts UnloadBannerAndNews, which
 * hides the plane and clears both requests, so the next pop-up loads them again. Each request
 * waits at most 8 real-time seconds.
 */
using UnityEngine;
using System.Collections;

public class News : MonoBehaviour {
	public GameObject bannerPlane;
	public TextMesh headerText;
	public TextMesh bodyText;

	public float upPosition;
	public float upPositioniPadStandalone;
	
	public Renderer newItemNotification;

	GameObject bannerParent;
	float downPosition;
	bool bannerPopped;
	
	string fetchUrl = "http://banners.example/files/banner/";
	string fetchUrlPng = string.Empty;
	string fetchUrlTxt = string.Empty;
	
	string urlText = string.Empty;
	
	WWW www;
	WWW bannerwww;

	// Use this for initialization
	void Awake () {
		downPosition = transform.localPosition.y;
		
		bannerParent = gameObject;
		
		DeterminePlatform();
		
		StartCoroutine(CheckForNewNews());
	}
	
	void DeterminePlatform() {
		// On any other platform both names stay empty, so requests go to fetchUrl alone.
		if(Utilities.platform == Platform.Standalone) {
			fetchUrlTxt = "bannerinfoSTANDALONE.txt";
			fetchUrlPng = "bannerSTANDALONE.png";
		} else if (Utilities.platform == Platform.iPhone || Utilities.platform == Platform.iPhoneRetina) {
			fetchUrlTxt = "bannerinfoIPHONE.txt";
			fetchUrlPng = "bannerIPHONE.png";
		} else if (Utilities.platform == Platform.iPad) {
			fetchUrlTxt = "bannerinfoIPAD.txt";
			fetchUrlPng = "bannerIPAD.png";			
		} else {
			Debug.LogError("Bad platform for news retrieval");
		}
	}
	
	IEnumerator CheckForNewNews() {
		www = new WWW(fetchUrl + fetchUrlTxt);
		yield return StartCoroutine(WaitForWWW(www, 8f));
		// WaitForWWW can end on timeout with the request unfinished, and UnloadBannerAndNews can
		// null www during the wait; the branches below cover both cases.
		if(www != null && www.error == null && www.isDone) {
			DisplayNewsText(www.text);
		} else if (www != null && www.isDone) {
			Debug.Log("Network error: " + www.error);
		} else if (www != null && !www.isDone) {
			Debug.Log("WWW wasnt done");
		} else {
			Debug.Log("WWW was null");
		}
	}
	
	void DisplayNewsText(string newsText) {
		if(newsText == string.Empty) {
			print ("bad content");
			//if we have no content, dont do anything, this just happens if the file doesn't exist
			return;
		}
		
		// The text must be exactly four lines: header, body, link URL, and an integer news number.
		// A newline after the fourth line ends it and adds no line.
		string[] lineSplit = newsText.TrimEnd("\n"[0]).Split("\n"[0]);
		if(lineSplit.Length != 4) {
			print ("input file has a bad number of lines");
			return;
		}
		
		headerText.text = LineBreak(lineSplit[0],47);
		bodyText.text = LineBreak(lineSplit[1],47);
		
		urlText = lineSplit[2];
		
		// A fourth line that is not an integer throws here, after the header and body have already
		// been set.
		int latestNewsNum = int.Parse(lineSplit[3]);
		// GetInt returns 0 for a missing key, so on first run any positive news number turns the
		// notification on.
		if(PlayerPrefs.GetInt("lastNewsSeen") < latestNewsNum) {
			newItemNotification.enabled = true;
			PlayerPrefs.SetInt("lastNewsSeen",latestNewsNum);
		}
	}
	
	public void BannerClick() {
		if(urlText != string.Empty) {
			Utilities.OpenURLWithModalDialogOnStandalone(urlText);
		} else {
			print("URL hasnt been loaded!");
		}
	}
	
	public void ToggleBanner() {
		MoveBanner(!bannerPopped);
	}
	
	public void MoveBanner(bool up) {
		// bannerPopped is cleared only in UnloadBannerAndNews, after its 0.5 s delay.
		if(!up && bannerPopped) {

			iTween.MoveTo(bannerParent,iTween.Hash("y",downPosition,"time",0.6f,"transition","easeOutQuad"));
			
			if(bannerwww != null) {
				StartCoroutine(UnloadBannerAndNews());
			}
		} else if (up && !bannerPopped) {
			bannerPopped = true;
			
			bool setHigher = Utilities.platform == Platform.iPad || Utilities.platform == Platform.Standalone;
			iTween.MoveTo(bannerParent,iTween.Hash("y", setHigher ? upPositioniPadStandalone : upPosition,"time",0.6f,"transition","easeOutQuad"));
			
			if(bannerwww == null) {
				StartCoroutine(LoadBannerImage());
			}
			
			if(www == null) {
				StartCoroutine(CheckForNewNews());
			}
		}
	}
	
	IEnumerator LoadBannerImage() {
		string pngUrl = fetchUrl + fetchUrlPng;
		print(pngUrl);
		Debug.Log("Loading banner...");
		
		// The download is skipped while the plane is already showing a texture.
		if(!bannerPlane.renderer.enabled) {
			bannerwww = new WWW(pngUrl);
			yield return StartCoroutine(WaitForWWW(bannerwww, 8f));
			if(bannerwww != null && bannerwww.error == null && bannerwww.isDone) {
				bannerPlane.renderer.material.mainTexture = bannerwww.texture;
				
				bannerPlane.renderer.enabled = true;
				
				// The new-item notification is hidden 0.8 s after the image appears.
				yield return new WaitForSeconds(.8f);
				
				newItemNotification.enabled = false;
			} else if (bannerwww != null && bannerwww.isDone) {
				Debug.Log("Network error: " + bannerwww.error);
				
				headerText.text = "Network Error";
				bodyText.text = "The server couldn't be reached!\nCheck back later.";
			} else if (bannerwww != null && !bannerwww.isDone) {
				Debug.Log("WWW wasnt done");
			} else {
				Debug.Log("WWW was null");
			}
		}
	}
	
	IEnumerator UnloadBannerAndNews() {
		yield return new WaitForSeconds(.5f);
		
		bannerPlane.renderer.enabled = false;

		bannerwww = null;
		www = null;
		
		bannerPopped = false;
	}
	
	IEnumerator WaitForWWW(WWW mywww, float timeout) {
	    // Real time is used, so the timeout still runs while Time.timeScale is slowed or paused;
	    // callers must check isDone afterwards.
	    float waitUntil = Time.realtimeSinceStartup + timeout;
	    while (Time.realtimeSinceStartup < waitUntil) {
	        if (mywww.isDone) yield break;
	        yield return null;
		}
	}
	
	string LineBreak(string text, int maxLength) {
		 string wrapped = string.Empty; 
		
		// Text up to maxLength + 2 characters comes back unchanged, so a 49-character line with a
		// limit of 47 is not wrapped.
		if (text.Length > maxLength+2) {
			 while (text.Length > maxLength) {
				string window = text.Substring(0,maxLength);
				// Breaks at the last space in the window; a window with no space is broken at its end.
				int breakIndex = window.LastIndexOf(" ") + 1;
				if(breakIndex == 0) {breakIndex = maxLength;}
				wrapped += text.Substring(0,breakIndex);
				
				// The space stays at the end of the previous line. With a limit of 10, "hello
				// world again" becomes "hello \nworld \nagain".
				text = text.Substring(breakIndex,text.Length- breakIndex);
				
				if(text.Length > maxLength) { 
					wrapped += "\n";
				} else {
					wrapped += "\n" + text;
				}
			 }
			 return wrapped;
		 }
		return text;
	}
}
