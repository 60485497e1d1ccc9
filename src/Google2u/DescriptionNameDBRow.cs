/*
 * Holds one row of a description-name table as nine whitespace-trimmed language strings, English
 * through Korean. Callers read a column by position through the indexer or GetStringDataByIndex.
 * They can also read it by its underscore-prefixed name through GetStringData, which resolves the
 * name with a static map shared by all rows and built on first use. ToString joins every column
 * into one string for logging.
 */
using System;
using Google2u;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	[Serializable]
	public class DescriptionNameDBRow : IGoogle2uRow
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
		/// The row key __STRING_ID is ignored. Each remaining argument is trimmed, so none of them
		/// may be null.
		/// </summary>
		public DescriptionNameDBRow (string __STRING_ID , string __English , string __Translation , string __Spanish , string __Chinese , string __German , string __Brazilian , string __French , string __Russian , string __Korean)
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
			// Nine columns, addressed by indexes 0 through 8.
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
			// An index outside 0..8 matches no case and returns this empty string.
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
		/// Static, so one column-name table serves every instance.
		/// </summary>
		private static Dictionary<string, int> dataMap;

		public string GetStringData(string colID)
		{
			string retVal = string.Empty;
			if (colID != null) {

			// Filled only on the first call whose colID is non-null.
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
			// The match is exact and case-sensitive. "_Korean" yields index 8 and the Korean text,
			// while "Korean" or any unknown name returns an empty string.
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
			// Columns appear in index order as "{name : value} " groups, leaving a trailing space.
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
} // namespace
