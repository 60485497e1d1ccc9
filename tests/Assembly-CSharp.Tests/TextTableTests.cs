using System.IO;
using UnityEngine;
using Xunit;

// The text tables: NameDB.GetName with no text, and from a fan-translation file once the Languages panel turns fan
// translations on.
public class TextTableTests : GameTest
{
	[Fact]
	public void GetNameAnswersWithItsFallbackAndFromFanTranslationsTurnedOn()
	{
		Boot();
		Assert.Equal("E_Hello", gc.nameDB.GetName("Hello", "Item"));
		Assert.Equal("E_Hello", gc.nameDB.GetName("Hello", "NoSuchTable"));

		// NameDB reads one file a table from the game's data folder: key, English, translation.
		string dir = Path.Combine(Application.dataPath, "Localization");
		Directory.CreateDirectory(dir);
		GameController before = gc;
		try
		{
			File.WriteAllText(Path.Combine(dir, "SOR Names - ItemNameDB.csv"),
				"Key,English,Translation\r\nHello,Hello,Item hi\r\nOnlyEnglish,Plain,\r\nQuoted,x,\"Say \"\"hi\"\", you\"\n");
			Click("MainGUI/MainMenu/SettingsButton");
			Click("MainGUI/MainMenu/Settings/ScrollView/Content/LanguagesButton");
			Click("MainGUI/MainMenu/SettingsLanguages/ScrollView/Content/FanTranslationsOnButton");
		}
		finally
		{
			Directory.Delete(dir, true);
		}
		// The title screen's menu is built again in the new setting.
		RunUntil(() => gc != null && gc != before && gc.menuGUI.titleScreen, 300);

		Assert.True(gc.sessionDataBig.fanTranslationsOn);
		Assert.Equal("Item hi", gc.nameDB.GetName("Hello", "Item"));
		// An empty translation gives the English text; a quoted text keeps its comma, its doubled quotes become one.
		Assert.Equal("Plain", gc.nameDB.GetName("OnlyEnglish", "Item"));
		Assert.Equal("Say \"hi\", you", gc.nameDB.GetName("Quoted", "Item"));
		// A key the file lacks gives the fallback, not the built-in table.
		Assert.Equal("E_Missing", gc.nameDB.GetName("Missing", "Item"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// A row that leaves out the translation column gives the English text, and the rows after it are read too.
	[Fact]
	public void RowWithoutTranslationColumnGivesEnglishAndLaterRowsLoad()
	{
		Boot();
		string dir = Path.Combine(Application.dataPath, "Localization");
		Directory.CreateDirectory(dir);
		GameController before = gc;
		try
		{
			File.WriteAllText(Path.Combine(dir, "SOR Names - ItemNameDB.csv"),
				"Key,English,Translation\r\nNoColumn,Plain\r\nHello,Hello,Item hi\r\n");
			Click("MainGUI/MainMenu/SettingsButton");
			Click("MainGUI/MainMenu/Settings/ScrollView/Content/LanguagesButton");
			Click("MainGUI/MainMenu/SettingsLanguages/ScrollView/Content/FanTranslationsOnButton");
		}
		finally
		{
			Directory.Delete(dir, true);
		}
		RunUntil(() => gc != null && gc != before && gc.menuGUI.titleScreen, 300);

		Assert.Equal("Plain", gc.nameDB.GetName("NoColumn", "Item"));
		Assert.Equal("Item hi", gc.nameDB.GetName("Hello", "Item"));
		Assert.Equal(0, Errors.Exceptions);
	}
}
