using System.IO;
using UnityEngine;
using Xunit;

// The text tables (issue 15): NameDB.GetName for each table type, with no text and from fan-translation files.
public class TextTableTests : GameTest
{
	static readonly string[] Types = { "Agent", "Item", "Object", "StatusEffect", "Interface", "Dialogue", "Description", "Unlock" };

	[Fact]
	public void GetNameAnswersEachTableWithItsFallbackAndFromFanTranslations()
	{
		Boot();
		NameDB names = gc.nameDB;
		foreach (string type in Types)
			Assert.Equal(type == "Dialogue" ? "E_NoDialog" : "E_Hello", names.GetName("Hello", type));
		Assert.Equal("E_Hello", names.GetName("Hello", "NoSuchTable"));

		// NameDB reads one file a table from the game's data folder: key, English, translation.
		string dir = Path.Combine(Application.dataPath, "Localization");
		Directory.CreateDirectory(dir);
		try
		{
			foreach (string type in Types)
				File.WriteAllText(Path.Combine(dir, "SOR Names - " + type + "NameDB.csv"),
					"Key,English,Translation\r\nHello,Hello," + type + " hi\r\nOnlyEnglish,Plain,\r\nQuoted,x,\"Say \"\"hi\"\", you\"\n");
			gc.sessionDataBig.fanTranslationsOn = true;
			NameDB.gotFanTranslations = false;
			names.RealAwake();
			EngineLoop.Frame();
		}
		finally
		{
			Directory.Delete(dir, true);
		}

		foreach (string type in Types)
			Assert.Equal(type + " hi", names.GetName("Hello", type));
		// An empty translation gives the English text; a quoted text keeps its comma, its doubled quotes become one.
		Assert.Equal("Plain", names.GetName("OnlyEnglish", "Object"));
		Assert.Equal("Say \"hi\", you", names.GetName("Quoted", "Unlock"));
		// A key the file lacks gives the fallback, not the built-in table.
		Assert.Equal("E_Missing", names.GetName("Missing", "Agent"));
		Assert.Equal(0, Errors.Exceptions);
	}
}
