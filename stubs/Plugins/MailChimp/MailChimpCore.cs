// Stand-in for the MailChimp mailing-list client: the mailing list service is not contacted here. The list is kept in
// this process: a new address is subscribed (success), one already on it is refused with the service's error code 214
// (already subscribed), in the service's answer form (<MCAPI> with <error> and <code>).
using System;
using System.Collections.Generic;
using System.Xml;

public class MailChimpCore
{
	public delegate void ResponseDelegate(XmlDocument doc);

	static MailChimpCore instance;
	static readonly HashSet<string> subscribed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

	public string apiKey;
	public string listId;
	public string dataCenter;
	public string groupValue;
	public string groupingsName;
	public bool isErrored;

	public static MailChimpCore Instance()
	{
		if (instance == null)
		{
			instance = new MailChimpCore();
		}
		return instance;
	}

	/// <summary>Adds the address to the list and answers; an address already on the list is an error (code 214).</summary>
	public void Subscribe(string firstName, string lastName, string email, ResponseDelegate callback)
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("MCAPI");
		doc.AppendChild(root);
		string address = email.Trim();
		isErrored = !subscribed.Add(address);
		if (isErrored)
		{
			root.AppendChild(doc.CreateElement("error")).InnerText = address + " is already subscribed to the list.";
			root.AppendChild(doc.CreateElement("code")).InnerText = "214";
		}
		else
		{
			root.InnerText = "1";
		}
		if (callback != null)
		{
			callback(doc);
		}
	}
}
