using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class MailingList : MonoBehaviour {
	public delegate void Callback ();

	public string apiKey;
	public string listId;
	public string dataCenter;
	public string groupingsName;
	public string groupValue;

	Text infoText;
	public InputField emailText;

	GameObject form;
	public bool isDrawn; // Refresh the screen, let's go.
	public bool isShowingAlert;

	// Basic Scene Managerment, yo.
	public string loadLevelOnSuccess = string.Empty;

	// The form is what holds the address field: hidden on success, shown again after an alert.
	void Awake(){
		form = emailText.transform.parent.gameObject;
	}

	// Very rough, very nasty basic validator. Mostly meant to remind the user they need an email address.
	bool Validate(){
		bool isValid = false;

		// Only valid strings have an at.
		if(emailText.text.IndexOf("@") > 0){
			isValid = true;
		}

		return isValid;
	}

	IEnumerator Alert(string message, Callback cb){
		GameObject.Find("InfoTextText").GetComponent<Text>().text = message;

		// This is scaled time, so with Time.timeScale at zero the alert never ends and the form
		// never comes back.
		yield return new WaitForSeconds(3);

		isShowingAlert = false;
		isDrawn = true;
		form.SetActive(true);

		// Local handlers
		if(cb != null){
			cb();
		}
	}

	// This probably belongs elsewhere.
	public void SignUp(){
		if(Validate() == true){		
			StartCoroutine(Alert("Sit Tight", null));

			MailChimpCore mc = MailChimpCore.Instance();
			mc.apiKey = apiKey;
			mc.listId = listId;
			mc.dataCenter = dataCenter;
			mc.groupValue = groupValue;
			mc.groupingsName = groupingsName;


			mc.Subscribe(string.Empty, string.Empty, emailText.text, delegate(XmlDocument doc) { 
				if(mc.isErrored == true){
					XmlNodeList sNodes = doc.GetElementsByTagName("code");
					int errorCode = 0;

					if(sNodes.Count > 0){
						// errorCode stays 0 when there is no code element, which falls through to
						// the general error message.
						errorCode = int.Parse(sNodes[0].InnerText);
					}

					if(errorCode == 214){
						StartCoroutine(Alert("According to our records, you're already registered. Kickass.", null));
					} else {
						// Handle General Errors
						StartCoroutine(Alert("There was a problem with your submission, try again later.", null));
					}
				} else {
					// Handle General Success =]
					isDrawn = false;
					form.SetActive(false);

					// Alert re-shows the form after three seconds and only then calls back, so the
					// form is hidden again here.
					StartCoroutine(Alert("You are awesome (and good looking.) We'll be in touch.", delegate() { 
						if(loadLevelOnSuccess != string.Empty){
						} else {
							isDrawn = false;
							form.SetActive(false);
						}
					}));	
				}
			});
		} else {
			// Report that the email address isn't valid.
			StartCoroutine(Alert("Please enter a valid email address.", null));
		}
	}
}
