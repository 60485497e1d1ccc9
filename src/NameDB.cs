/*
 * Turns string keys into display text for eight categories: agents, items, objects, status
 * effects, interface, dialogue, descriptions and unlocks. A lookup is served from one of two
 * sources. When fan translations are on, it comes from static dictionaries filled by parsing CSV
 * files under the game data folder's Localization directory. Otherwise it comes from the generated
 * row tables on the GameController, reading the current language's column and falling back to
 * English when that column is empty. RealAwake has to run before GetName, because it sets gc and
 * language, starts the CSV loading at most once per process, and reads two interface keys into
 * session flags. Any failed lookup returns an error string starting with "E_" instead of throwing.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class NameDB : MonoBehaviour
{
	/// <summary>
	/// Assigned from the static GameController.gameController in RealAwake. If GetName runs before
	/// that, the null reference is raised inside GetName's try blocks, so the caller gets "E_" plus
	/// the key rather than an exception.
	/// </summary>
	public GameController gc;
	/// <summary>
	/// Holds one of the keys GetName switches on ("english", "schinese", "german", "spanish",
	/// "brazilian", "russian", "french", "koreana"). Any other value matches no case, leaves the
	/// display name empty, and so falls back to the English column.
	/// </summary>
	public string language;
	/// <summary>
	/// Static, so it is shared by every NameDB and survives for the whole process. GetTranslations
	/// sets it as soon as the coroutines are started, not when they finish, so a second RealAwake
	/// never starts a reload.
	/// </summary>
	public static bool gotFanTranslations;
    /// <summary>
    /// These eight dictionaries map a row key to its final text, one dictionary per CSV file. They
    /// are static, so data loaded once is shared by every instance. GetName reads them only while
    /// fanTranslationsOn is set.
    /// </summary>
    public static Dictionary<string,string> fanAgent = new Dictionary<string,string>();
    public static Dictionary<string,string> fanItem = new Dictionary<string,string>();
    public static Dictionary<string,string> fanObject = new Dictionary<string,string>();
    public static Dictionary<string,string> fanStatusEffect = new Dictionary<string,string>();
    public static Dictionary<string,string> fanInterface = new Dictionary<string,string>();
    public static Dictionary<string,string> fanDialogue = new Dictionary<string,string>();
    public static Dictionary<string,string> fanDescription = new Dictionary<string,string>();
    public static Dictionary<string,string> fanUnlock = new Dictionary<string,string>();

    /// <summary>
    /// Splits a CSV row on commas that lie outside quotes. The lookahead accepts a comma only if an
    /// even number of quote characters follow it to the end of the row. For Key,"Hello, world",Hola
    /// this gives three fields: Key, "Hello, world" with its quotes still on, and Hola.
    /// </summary>
    private static string SPLIT_RE = ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";
    /// <summary>
    /// The two-character breaks come first in the alternation so that a CRLF or LFCR pair splits
    /// once, not twice; a double split would leave an empty line, which the parse loop would then
    /// skip.
    /// </summary>
    private static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    private static char[] TRIM_CHARS = { '\"' };

    /// <summary>
    /// Does nothing. All setup lives in RealAwake, which must be called explicitly before names are
    /// requested.
    /// </summary>
    private void Awake() {}

    /// <summary>
    /// Picks the language, starts loading the fan CSVs if either switch asks for them, and then
    /// sets or clears the two special-character session flags.
    /// </summary>
    public void RealAwake()
    {
		gc = GameController.gameController;

        // A null or empty saved language is treated as English.
        if (gc.sessionDataBig.gameLanguage != string.Empty && gc.sessionDataBig.gameLanguage != null) {
            language = gc.sessionDataBig.gameLanguage;
        } else {
            language = "english";
        }

        // The CSVs are loaded when fan translations are on or when gc.translationFiles is set, and
        // only once per process. GetTranslations only starts coroutines, so the dictionaries may
        // still be unfilled when the lookups below run.
        if (gc.sessionDataBig.fanTranslationsOn || gc.translationFiles) {
			if (!gotFanTranslations) {
                GetTranslations();
			}
		}

		if (gc.sessionDataBig.fanTranslationsOn) {
			// The value comes from GetName, so a missing key returns
			// "E_SpecialCharacterSizeFitting". That string matches none of the accepted spellings,
			// so the flag keeps its previous value. Only the exact spellings True, true and TRUE
			// switch a flag on; "yes" or "True " with a trailing space do not.
			string isSpecialCharacterSizeFitting = gc.nameDB.GetName("SpecialCharacterSizeFitting", "Interface");
			if (isSpecialCharacterSizeFitting == "True" || isSpecialCharacterSizeFitting == "true" || isSpecialCharacterSizeFitting == "TRUE") {
				gc.sessionDataBig.specialCharacterSizeFitting = true;
			}

			// Same three-spelling rule as above, read from the PolishCharacters interface key.
			string isPolishCharacterUsing = gc.nameDB.GetName("PolishCharacters", "Interface");
			if (isPolishCharacterUsing == "True" || isPolishCharacterUsing == "true" || isPolishCharacterUsing == "TRUE") {
				gc.sessionDataBig.usePolishCharacters = true;
			}
		}else {
			// With fan translations off, both flags are cleared explicitly, so a value set during
			// an earlier fan-translation session does not carry over.
			gc.sessionDataBig.specialCharacterSizeFitting = false;
			gc.sessionDataBig.usePolishCharacters = false;
		}
    }

    void Start() {}

    /// <summary>
    /// Starts one loader per category. Each file name here must match a case in GetCSV's switch
    /// exactly, or that file is read and then dropped. The flag is set right away, before any file
    /// has been read.
    /// </summary>
    public void GetTranslations() {
        StartCoroutine(GetCSV("SOR Names - AgentNameDB"));
        StartCoroutine(GetCSV("SOR Names - ItemNameDB"));
        StartCoroutine(GetCSV("SOR Names - ObjectNameDB"));
        StartCoroutine(GetCSV("SOR Names - StatusEffectNameDB"));
        StartCoroutine(GetCSV("SOR Names - InterfaceNameDB"));
        StartCoroutine(GetCSV("SOR Names - DialogueNameDB"));
        StartCoroutine(GetCSV("SOR Names - DescriptionNameDB"));
        StartCoroutine(GetCSV("SOR Names - UnlockNameDB"));
        gotFanTranslations = true;
    }

    IEnumerator GetCSV(string csvFileName) {
        string myText = string.Empty;
        WWW www = new WWW("file://" + Application.dataPath + "/Localization/" + csvFileName + ".csv");
        yield return www;
        // A null or empty error string from WWW means the read succeeded.
        if (www.error == null || www.error == string.Empty) {
            myText = www.text;
        } else {
            Debug.Log("Couldn't find file " + csvFileName + ".csv");
        }

        Dictionary<string, string> myDic = null;
        // Maps the file name to its target dictionary. A name that matches no case leaves myDic
        // null, so nothing is parsed.
        switch (csvFileName) {
            case "SOR Names - AgentNameDB": myDic = fanAgent; break;
            case "SOR Names - ItemNameDB": myDic = fanItem; break;
            case "SOR Names - ObjectNameDB": myDic = fanObject; break;
            case "SOR Names - StatusEffectNameDB": myDic = fanStatusEffect; break;
            case "SOR Names - InterfaceNameDB": myDic = fanInterface; break;
            case "SOR Names - DialogueNameDB": myDic = fanDialogue; break;
            case "SOR Names - DescriptionNameDB": myDic = fanDescription; break;
            case "SOR Names - UnlockNameDB": myDic = fanUnlock; break;
            default: break;
        }
        if (myDic != null) {
            // Clearing first means a reload replaces the old entries rather than adding to them.
            myDic.Clear();
            string[] lines = Regex.Split (myText, LINE_SPLIT_RE);
            // Starts at 1 to skip the header row.
            for (int i = 1; i < lines.Length; i++) {
                // Expected columns are key, English text and translated text. A data row may leave
                // out the third field, and each key may appear only once in a file, because Add
                // rejects a repeated key.
                string [] line = Regex.Split(lines[i], SPLIT_RE);
                // Blank lines and rows with an empty key are skipped. This includes the empty last
                // element produced by a trailing newline.
                if (line.Length == 0 || line[0] == string.Empty) {
                    continue;
                } else {
                    // An empty or missing translation column falls back to the English column, the
                    // same fallback the built-in tables use.
                    if (line.Length < 3 || line[2] == string.Empty) {
                        // Removes one leading and one trailing quote, then turns doubled quotes
                        // back into single ones. For example, "He said ""hi""" becomes He said
                        // ""hi"" and then He said "hi".
                        string buildString = Regex.Replace(line[1], @"^""|""$", string.Empty);
                        buildString = buildString.Replace("\"\"", "\"");
                        // If Add throws, the coroutine ends at that row. Rows already added stay
                        // in the dictionary, and the rest of the file is not read.
                        myDic.Add(line[0], buildString);
                    } else {
                        string buildString = Regex.Replace(line[2], @"^""|""$", string.Empty);
                        buildString = buildString.Replace("\"\"", "\"");
                        myDic.Add(line[0], buildString);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enum.Parse turns the key into a member of the generated rowIds enum, and the member's
    /// numeric value is used as the index into Rows. This relies on the enum order matching the row
    /// order. An unknown key makes Enum.Parse throw, and GetName turns that into its "E_" result. A
    /// numeric string such as "3" also parses and selects row 3 directly.
    /// </summary>
    public Google2u.AgentNameDBRow GetRowAgent (string in_RowString)
    {
        Google2u.AgentNameDBRow getRow = gc.AgentNames.Rows [(int)Enum.Parse (typeof(Google2u.AgentNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same enum-to-index lookup as GetRowAgent, against the item table.
    /// </summary>
    public Google2u.ItemNameDBRow GetRowItem (string in_RowString)
    {
        Google2u.ItemNameDBRow getRow = gc.ItemNames.Rows [(int)Enum.Parse (typeof(Google2u.ItemNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same lookup, against the object table.
    /// </summary>
    public Google2u.ObjectNameDBRow GetRowObject (string in_RowString)
    {
        Google2u.ObjectNameDBRow getRow = gc.ObjectNames.Rows [(int)Enum.Parse (typeof(Google2u.ObjectNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same lookup, against the status effect table.
    /// </summary>
    public Google2u.StatusEffectNameDBRow GetRowStatusEffect (string in_RowString)
    {
        Google2u.StatusEffectNameDBRow getRow = gc.StatusEffectNames.Rows [(int)Enum.Parse (typeof(Google2u.StatusEffectNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same lookup, against the interface table.
    /// </summary>
    public Google2u.InterfaceNameDBRow GetRowInterface (string in_RowString)
    {
        Google2u.InterfaceNameDBRow getRow = gc.InterfaceNames.Rows [(int)Enum.Parse (typeof(Google2u.InterfaceNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same lookup, against the dialogue table.
    /// </summary>
    public Google2u.DialogueNameDBRow GetRowDialogue (string in_RowString)
    {
        Google2u.DialogueNameDBRow getRow = gc.DialogueNames.Rows [(int)Enum.Parse (typeof(Google2u.DialogueNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same lookup, against the description table.
    /// </summary>
    public Google2u.DescriptionNameDBRow GetRowDescription (string in_RowString)
    {
        Google2u.DescriptionNameDBRow getRow = gc.DescriptionNames.Rows [(int)Enum.Parse (typeof(Google2u.DescriptionNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Same lookup, against the unlock table.
    /// </summary>
    public Google2u.UnlockNameDBRow GetRowUnlock (string in_RowString)
    {
        Google2u.UnlockNameDBRow getRow = gc.UnlockNames.Rows [(int)Enum.Parse (typeof(Google2u.UnlockNameDB.rowIds), in_RowString)];
        return getRow;
    }

    /// <summary>
    /// Matches the case-sensitive category name, then resolves the key within that category. In fan
    /// mode, a key missing from the dictionary throws KeyNotFoundException. The built-in tables are
    /// not consulted, so the result is "E_" plus the key. In table mode, the language's column is
    /// used, and the English column replaces it when empty. For example, GetName("Cop", "Agent") in
    /// German returns the _German text, or the _English text if the German cell is blank.
    /// </summary>
    public string GetName(string myName, string type) {
        switch (type) {
            case "Agent":
                try {
                    // The fan flag is checked again on every call. Turning it on or off takes
                    // effect on the next lookup, without reloading the dictionaries.
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanAgent[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                // English returns at once, because there is nothing to fall back
                                // to.
                                return GetRowAgent(myName)._English;
                            case "schinese":
                                // With chineseVersion set, some keys are redirected to their
                                // "_Chinese" rows, so "Cop" reads the Cop_Chinese row. Because
                                // myName is reassigned, the English fallback and the error string
                                // below both use the redirected key.
                                if (gc.chineseVersion) {
                                    myName = ChineseOnlyAgent(myName);
                                }
                                displayName = GetRowAgent(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowAgent(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowAgent(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowAgent(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowAgent(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowAgent(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowAgent(myName)._Korean;
                                break;
                        }
                        // Reached when the language column is empty or the language matched no
                        // case. In both situations the same row's English text is returned.
                        if (displayName == string.Empty) {
                            displayName = GetRowAgent(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            // Item, Object, StatusEffect and Interface follow the Agent pattern exactly, each with
            // its own table, fan dictionary and Chinese redirect list.
            case "Item":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanItem[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowItem(myName)._English;
                            case "schinese":
                                if (gc.chineseVersion) {
                                    myName = ChineseOnlyItem(myName);
                                }
                                displayName = GetRowItem(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowItem(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowItem(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowItem(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowItem(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowItem(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowItem(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowItem(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            case "Object":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanObject[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowObject(myName)._English;
                            case "schinese":
                                if (gc.chineseVersion) {
                                    myName = ChineseOnlyObject(myName);
                                }
                                displayName = GetRowObject(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowObject(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowObject(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowObject(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowObject(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowObject(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowObject(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowObject(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            case "StatusEffect":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanStatusEffect[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowStatusEffect(myName)._English;
                            case "schinese":
                                if (gc.chineseVersion) {
                                    myName = ChineseOnlyStatusEffect(myName);
                                }
                                displayName = GetRowStatusEffect(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowStatusEffect(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowStatusEffect(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowStatusEffect(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowStatusEffect(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowStatusEffect(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowStatusEffect(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowStatusEffect(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            case "Interface":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanInterface[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowInterface(myName)._English;
                            case "schinese":
                                if (gc.chineseVersion) {
                                    myName = ChineseOnlyInterface(myName);
                                }
                                displayName = GetRowInterface(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowInterface(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowInterface(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowInterface(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowInterface(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowInterface(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowInterface(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowInterface(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            // Unlike most categories, dialogue has no Chinese redirect. On failure, it returns the
            // fixed string "E_NoDialog" instead of echoing the key.
            case "Dialogue":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanDialogue[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowDialogue(myName)._English;
                            case "schinese":
                                displayName = GetRowDialogue(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowDialogue(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowDialogue(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowDialogue(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowDialogue(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowDialogue(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowDialogue(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowDialogue(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_NoDialog";
                }
            case "Description":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanDescription[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowDescription(myName)._English;
                            case "schinese":
                                // Description keys are redirected through their own list. That
                                // list mixes agent, item and status effect names, because
                                // descriptions are keyed by those same names.
                                if (gc.chineseVersion) {
                                    myName = ChineseOnlyDescription(myName);
                                }
                                displayName = GetRowDescription(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowDescription(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowDescription(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowDescription(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowDescription(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowDescription(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowDescription(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowDescription(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            // Unlock has no Chinese redirect, and it echoes the key in its error string like most
            // other categories.
            case "Unlock":
                try {
                    if (gc.sessionDataBig.fanTranslationsOn) {
                        return fanUnlock[myName];
                    } else {
                        string displayName = string.Empty;
                        switch (language) {
                            case "english":
                                return GetRowUnlock(myName)._English;
                            case "schinese":
                                displayName = GetRowUnlock(myName)._Chinese;
                                break;
                            case "german":
                                displayName = GetRowUnlock(myName)._German;
                                break;
                            case "spanish":
                                displayName = GetRowUnlock(myName)._Spanish;
                                break;
                            case "brazilian":
                                displayName = GetRowUnlock(myName)._Brazilian;
                                break;
                            case "russian":
                                displayName = GetRowUnlock(myName)._Russian;
                                break;
                            case "french":
                                displayName = GetRowUnlock(myName)._French;
                                break;
                            case "koreana":
                                displayName = GetRowUnlock(myName)._Korean;
                                break;
                        }
                        if (displayName == string.Empty) {
                            displayName = GetRowUnlock(myName)._English;
                        }
                        return displayName;
                    }
                } catch  {
                    return "E_" + myName;
                }
            // Reached by any category name not listed, including a different letter case: "agent"
            // returns "E_" plus the key.
            default:
                return "E_" + myName;
        }
    }

    /// <summary>
    /// Appends "_Chinese" to the listed agent keys, using exact, case-sensitive matches. Each
    /// suffixed name must exist in the agent rowIds enum. Otherwise GetRowAgent throws, and GetName
    /// returns "E_" plus the suffixed key.
    /// </summary>
    public string ChineseOnlyAgent(string myName) {
        if (myName == "Slave" || myName == "FormerSlave" || myName == "Slavemaster" || myName == "Cop" || myName == "Cop2" || myName == "Cannibal" || myName == "Zombie" || myName == "Gangbanger" || myName == "GangbangerB" || myName == "DrugDealer") {
            return myName + "_Chinese";
        } else {
            return myName;
        }
    }

	/// <summary>
	/// Same redirect rule for the four listed object keys.
	/// </summary>
	public string ChineseOnlyObject(string myName) {
		if (myName == "PoliceBox" || myName == "DrugDen" || myName == "PoliceStation" || myName == "Prison") {
			return myName + "_Chinese";
		} else {
			return myName;
		}
	}

    /// <summary>
    /// Same redirect rule for the listed item keys, which include abilities such as Cannibalize and
    /// Enslave.
    /// </summary>
    public string ChineseOnlyItem(string myName) {
		if (myName == "PoliceBaton" || myName == "SlaveHelmet" || myName == "SlaveHelmetRemote" || myName == "Cocaine" || myName == "Cigarettes" || myName == "Syringe" || myName == "Steroids" || myName == "CigaretteLighter" || myName == "Cannibalize" || myName == "Enslave" || myName == "ZombieSpit") {
			return myName + "_Chinese";
        } else {
            return myName;
        }
    }

    /// <summary>
    /// Same redirect rule for the listed status effect keys.
    /// </summary>
    public string ChineseOnlyStatusEffect(string myName) {
		if (myName == "FleshFeast" || myName == "Zombify" || myName == "Bloodlust" || myName == "Addict" || myName == "Withdrawal" || myName == "Nicotine" || myName == "AboveTheLaw" || myName == "CannibalizeRestoresHealth") {
			return myName + "_Chinese";
        } else {
            return myName;
        }
    }

    /// <summary>
    /// Only one interface key is redirected.
    /// </summary>
    public string ChineseOnlyInterface(string myName) {
	if (myName == "LevelFeelingZombies_Name") {
			return myName + "_Chinese";
        } else {
            return myName;
        }
    }

    /// <summary>
    /// Same redirect rule for descriptions. It covers keys shared with the agent, item and status
    /// effect lists, such as Cop, Cocaine and Zombify, as well as description-only keys such as
    /// LevelFeelingZombies1.
    /// </summary>
    public string ChineseOnlyDescription(string myName) {
		if (myName == "Slavemaster" || myName == "Cop" || myName == "Cannibal" || myName == "Zombie" || myName == "Gangbanger" || myName == "GangbangerB" || myName == "Businessman" || myName == "PoliceBaton" || myName == "Cocaine" || myName == "Steroids" || myName == "IdentifyWand" || myName == "Cannibalize" || myName == "Enslave" || myName == "ZombieSpit" || myName == "Zombify" || myName == "Addict" || myName == "Withdrawal" || myName == "Nicotine" || myName == "AboveTheLaw" || myName == "SlaveHelmet" || myName == "SlaveHelmetRemote" || myName == "LevelFeelingZombies1" || myName == "LevelFeelingZombies2" || myName == "FeelingGood" || myName == "CanBorrowMoney" || myName == "Handcuffs" || myName == "TheLaw") {
			return myName + "_Chinese";
        } else {
            return myName;
        }
    }
}
