/*
 * Holds localized agent-name rows, each with nine trimmed language columns, and a component that
 * keeps them in a list and looks them up by a row identifier. Rows are appended one at a time
 * through AddRowGeneric. Each is built from a list of ten strings whose first entry, the row key,
 * is dropped. Lookup by name or by enum turns the identifier into its ordinal in rowIds and
 * indexes Rows directly, so Rows must be filled in exactly the enum's order. Within a row, a
 * column can be read by position, by column name through a static map built on first use, or all
 * together through ToString.
 */
using System;
using Google2u;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// Marked Serializable so Unity can store these public string fields along with the component
	/// that owns the row.
	/// </summary>
	[Serializable]
	public class AgentNameDBRow : IGoogle2uRow
	{
		
		public string 	_English 			;
		public string	_Translation		;
		public string	_Spanish		;
		public string	_Chinese		;
		public string	_German		;
		public string	_Brazilian		;
		public string	_French		;
		public string	_Russian		;
		public string	_Korean		;

		/// <summary>
		/// __STRING_ID is accepted but not stored. Every other argument is trimmed of surrounding
		/// whitespace, so a null argument throws here.
		/// </summary>
		public AgentNameDBRow (string __STRING_ID , string __English , string __Translation , string __Spanish , string __Chinese , string __German , string __Brazilian , string __French , string __Russian , string __Korean)
		{
			this._English  = __English.Trim();
			this._Translation = __Translation.Trim();
			this._Spanish = __Spanish.Trim();
			this._Chinese = __Chinese.Trim();
			this._German = __German.Trim();
			this._Brazilian = __Brazilian.Trim();
			this._French = __French.Trim();
			this._Russian = __Russian.Trim();
			this._Korean = __Korean.Trim();
		}
		public int Length
		{
			// Fixed column count matching the nine cases in GetStringDataByIndex, so valid indexes
			// run from 0 through 8.
			get { return 9; }
		}

		public string this [int i]
		{
			get
			{
				return GetStringDataByIndex (i);
			}
		}

		public string GetStringDataByIndex (int index)
		{
			// An index outside 0..8 matches no case and returns this empty string instead of
			// throwing.
			string retVal = string.Empty;
			switch (index) { 
			case 0:
				retVal = this._English.ToString ();
					break;
			case 1:
				retVal = this._Translation.ToString ();
					break;
			case 2:
				retVal = this._Spanish.ToString ();
					break;
			case 3:
				retVal = this._Chinese.ToString ();
					break;
			case 4:
				retVal = this._German.ToString ();
					break;
			case 5:
				retVal = this._Brazilian.ToString ();
					break;
			case 6:
				retVal = this._French.ToString ();
					break;
			case 7:
				retVal = this._Russian.ToString ();
					break;
			case 8:
				retVal = this._Korean.ToString ();
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Shared by every row instance. It maps a column name, leading underscore included, to its
		/// position, and is filled once on first use.
		/// </summary>
		private static Dictionary<string, int> dataMap;

		public string GetStringData(string colID)
		{
			string retVal = string.Empty;
			if (colID != null) {

			// Built on the first call with a non-null colID; later calls reuse the same map.
			if (dataMap == null) {
				dataMap = new Dictionary<string, int>(9);
					dataMap.Add("_English",0);
					dataMap.Add("_Translation",1);
					dataMap.Add("_Spanish",2);
					dataMap.Add("_Chinese",3);
					dataMap.Add("_German",4);
					dataMap.Add("_Brazilian",5);
					dataMap.Add("_French",6);
					dataMap.Add("_Russian",7);
					dataMap.Add("_Korean",8);
			}
			int index;
			// The lookup is an exact, case-sensitive match, so "English" without the underscore,
			// or any unknown name, leaves the result empty. For example, "_German" maps to 4 and
			// returns the German text.
			if (dataMap.TryGetValue (colID, out index)) {
				switch (index) { 
					case 0:
						retVal = this._English.ToString ();
							break;
					case 1:
						retVal = this._Translation.ToString ();
							break;
					case 2:
						retVal = this._Spanish.ToString ();
							break;
					case 3:
						retVal = this._Chinese.ToString ();
							break;
					case 4:
						retVal = this._German.ToString ();
							break;
					case 5:
						retVal = this._Brazilian.ToString ();
							break;
					case 6:
						retVal = this._French.ToString ();
							break;
					case 7:
						retVal = this._Russian.ToString ();
							break;
					case 8:
						retVal = this._Korean.ToString ();
							break;
				}
			}
			}
			return retVal;
		}

		public override string ToString ()
		{
			string retVal = string.Empty;
			// Produces one "{name : value} " group per column in index order, leaving a trailing
			// space at the end.
			retVal+="{_English : " + this._English.ToString()  + "} ";
			retVal+="{_Translation : " + this._Translation.ToString()  + "} ";
			retVal+="{_Spanish : " + this._Spanish.ToString()  + "} ";
			retVal+="{_Chinese : " + this._Chinese.ToString()  + "} ";
			retVal+="{_German : " + this._German.ToString()  + "} ";
			retVal+="{_Brazilian : " + this._Brazilian.ToString()  + "} ";
			retVal+="{_French : " + this._French.ToString()  + "} ";
			retVal+="{_Russian : " + this._Russian.ToString()  + "} ";
			retVal+="{_Korean : " + this._Korean.ToString()  + "} ";
			return retVal;
		}
	}

	public class AgentNameDB : Google2uComponentBase , IGoogle2uDB 
	{
		/// <summary>
		/// Each member's ordinal is the position of its row in Rows. For example, Cop is 13 and
		/// selects Rows[13].
		/// </summary>
		public enum rowIds
		{
			Playerr,
			Actor,
			Alien,
			Artist,
			Assassin,
			Athlete,
			Bartender,
			Bouncer,
			Businessman,
			Cannibal,
			Caveman,
			Celebrity,
			Comedian,
			Cop,
			Cop2,
			Cowboy,
			Cultist,
			Doctor,
			DrugDealer,
			Farmer,
			Firefighter,
			Gangbanger,
			GangbangerB,
			Genie,
			Ghost,
			Gorilla,
			Guard,
			Hacker,
			Hobo,
			Hologram,
			Janitor,
			Judge,
			Lawyer,
			Magician,
			Mobster,
			Mortician,
			Musician,
			Necromancer,
			OfficeDrone,
			Pirate,
			Politician,
			Priest,
			Reporter,
			ResistanceLeader,
			Robot,
			Scientist,
			ShapeShifter,
			Shopkeeper,
			Slave,
			FormerSlave,
			SecretAgent,
			Slavemaster,
			Soldier,
			Spy,
			Thief,
			Vampire,
			Vigilante,
			Werewolf,
			WerewolfB,
			Worker,
			Wrestler,
			Zombie,
			Mafia,
			UpperCruster,
			Slave_Chinese,
			FormerSlave_Chinese,
			Slavemaster_Chinese,
			Cop_Chinese,
			Cop2_Chinese,
			Cannibal_Chinese,
			Zombie_Chinese,
			Gangbanger_Chinese,
			GangbangerB_Chinese,
			DrugDealer_Chinese,
			Clerk,
			CopBot,
			Nature,
			Self,
			ButlerBot,
			Mayor,
			fdfds,
			CopBot_Chinese,
		}
		
		/// <summary>
		/// Mirrors rowIds member for member, in the same order, giving each row's name as a string.
		/// </summary>
		public string[] rowNames = new string[] {
			"Playerr",
			"Actor",
			"Alien",
			"Artist",
			"Assassin",
			"Athlete",
			"Bartender",
			"Bouncer",
			"Businessman",
			"Cannibal",
			"Caveman",
			"Celebrity",
			"Comedian",
			"Cop",
			"Cop2",
			"Cowboy",
			"Cultist",
			"Doctor",
			"DrugDealer",
			"Farmer",
			"Firefighter",
			"Gangbanger",
			"GangbangerB",
			"Genie",
			"Ghost",
			"Gorilla",
			"Guard",
			"Hacker",
			"Hobo",
			"Hologram",
			"Janitor",
			"Judge",
			"Lawyer",
			"Magician",
			"Mobster",
			"Mortician",
			"Musician",
			"Necromancer",
			"OfficeDrone",
			"Pirate",
			"Politician",
			"Priest",
			"Reporter",
			"ResistanceLeader",
			"Robot",
			"Scientist",
			"ShapeShifter",
			"Shopkeeper",
			"Slave",
			"FormerSlave",
			"SecretAgent",
			"Slavemaster",
			"Soldier",
			"Spy",
			"Thief",
			"Vampire",
			"Vigilante",
			"Werewolf",
			"WerewolfB",
			"Worker",
			"Wrestler",
			"Zombie",
			"Mafia",
			"UpperCruster",
			"Slave_Chinese",
			"FormerSlave_Chinese",
			"Slavemaster_Chinese",
			"Cop_Chinese",
			"Cop2_Chinese",
			"Cannibal_Chinese",
			"Zombie_Chinese",
			"Gangbanger_Chinese",
			"GangbangerB_Chinese",
			"DrugDealer_Chinese",
			"Clerk",
			"CopBot",
			"Nature",
			"Self",
			"ButlerBot",
			"Mayor",
			"fdfds",
			"CopBot_Chinese"
		};

		public List<AgentNameDBRow> Rows = new List<AgentNameDBRow> ();

		public override void AddRowGeneric (List<string> input)
		{
			// input must hold at least ten entries. input[0] is the row key, and the next nine
			// fill the language columns in order.
			Rows.Add (new AgentNameDBRow (input [0],input [1],input [2],input [3],input [4],input [5],input [6],input [7],input [8],input [9]));
		}

		public  override void Clear()
		{			
			// Only the row list is emptied; rowNames and the static column map are left as they
			// are.
			Rows.Clear ();
		}				
		public IGoogle2uRow GetGenRow (string in_RowString)
		{
			IGoogle2uRow retVal = null;
			try {
				// Enum.Parse is case-sensitive. An unknown or null name throws an
				// ArgumentException or one of its subclasses, which is logged and yields null. An
				// index past the end of Rows raises ArgumentOutOfRangeException, which is also an
				// ArgumentException, so it takes the same path.
				retVal = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException){
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration."	);
			}
			return retVal;
		}
		public IGoogle2uRow GetGenRow (rowIds in_RowID)
		{
			IGoogle2uRow retVal = null;
			try {
				// Indexes by the enum's ordinal, which relies on Rows having been filled in rowIds
				// order.
				retVal = Rows [(int)in_RowID];
			} catch (KeyNotFoundException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return retVal;
		}
		/// <summary>
		/// Same lookup as GetGenRow(rowIds), but it returns the concrete row type, which gives
		/// direct access to the language fields.
		/// </summary>
		public AgentNameDBRow GetRow (rowIds in_RowID)
		{
			AgentNameDBRow retVal = null;
			try {
				retVal = Rows [(int)in_RowID];
			} catch (KeyNotFoundException e) {
				UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
			}
			return retVal;
		}
		public AgentNameDBRow GetRow (string in_RowString)
		{
			AgentNameDBRow retVal = null;
			try {
				// Same parsing and error handling as the string overload of GetGenRow, typed as
				// AgentNameDBRow.
				retVal = Rows[(int)Enum.Parse(typeof(rowIds), in_RowString)];
			} catch (ArgumentException){
				UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration."		);
			}
			return retVal;
		}
	}
} // namespace
