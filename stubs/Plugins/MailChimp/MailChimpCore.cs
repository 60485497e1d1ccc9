// Stand-in for the MailChimp mailing-list client: the mailing list service is not contacted here, so every
// subscription ends in an error (isErrored) with an empty error document.
using System.Xml;

public class MailChimpCore
{
	public delegate void ResponseDelegate(XmlDocument doc);

	static MailChimpCore instance;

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

	/// <summary>Asks to add the address to the list. No request is sent: the answer is an error.</summary>
	public void Subscribe(string firstName, string lastName, string email, ResponseDelegate callback)
	{
		isErrored = true;
		XmlDocument doc = new XmlDocument();
		doc.AppendChild(doc.CreateElement("error"));
		if (callback != null)
		{
			callback(doc);
		}
	}
}
