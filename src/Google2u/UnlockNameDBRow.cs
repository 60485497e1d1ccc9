using System;
using System.Collections.Generic;
namespace Google2u
{
	[System.Serializable]
	public class UnlockNameDBRow : IGoogle2uRow
	{
		/// <summary>
		/// Field order fixes the column positions: GetStringDataByIndex, the lookup table and
		/// Length (9) must all change together if a field is added, removed or moved.
		/// </summary>
		public string _English;
		public string _Translation;
		public string _Spanish;
		public string _Chinese;
		public string _German;
		public string _Brazilian;
		public string _French;
		public string _Russian;
		public string _Korean;
		/// <summary>
		/// Built on first use by GetStringData and shared by all rows; there is no lock, so two
		/// threads arriving together may each build one, and the last assignment wins.
		/// </summary>
		private static Dictionary<string, int> sDataMemberNameLookupTable;
		/// <summary>
		/// __STRING_ID is accepted but never stored. Every language argument must be non-null,
		/// since Trim is called on each.
		/// </summary>
		public UnlockNameDBRow( string __STRING_ID , string __English , string __Translation , string __Spanish , string __Chinese , string __German , string __Brazilian , string __French , string __Russian , string __Korean )
		{
			_English = __English.Trim();
			_Translation = __Translation.Trim();
			_Spanish = __Spanish.Trim();
			_Chinese = __Chinese.Trim();
			_German = __German.Trim();
			_Brazilian = __Brazilian.Trim();
			_French = __French.Trim();
			_Russian = __Russian.Trim();
			_Korean = __Korean.Trim();
		}
		/// <summary>
		/// Always 9, matching the nine language fields; valid indexes are 0 to 8.
		/// </summary>
		public int Length
		{
			get
			{
				return 9;
			}
		}
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex( i );
			}
		}
		/// <summary>
		/// An index outside 0 to 8 returns an empty string rather than throwing.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string strResult = string.Empty;
		switch( index )
		{
			case 0:
			strResult = _English.ToString();
			break;
			case 1:
			strResult = _Translation.ToString();
			break;
			case 2:
			strResult = _Spanish.ToString();
			break;
			case 3:
			strResult = _Chinese.ToString();
			break;
			case 4:
			strResult = _German.ToString();
			break;
			case 5:
			strResult = _Brazilian.ToString();
			break;
			case 6:
			strResult = _French.ToString();
			break;
			case 7:
			strResult = _Russian.ToString();
			break;
			case 8:
			strResult = _Korean.ToString();
			break;
		}
			return strResult;
		}
		/// <summary>
		/// Keys are the field names with their leading underscore, such as "_German", and are
		/// case-sensitive. A null or unknown key returns an empty string.
		/// </summary>
		public string GetStringData( string colID )
		{
			string strResult = string.Empty;
			if( colID != null )
			{
				if( sDataMemberNameLookupTable == null )
				{
					Dictionary<string, int> lookupTable = new Dictionary<string, int>( 9 );
					lookupTable.Add( "_English" , 0 );
					lookupTable.Add( "_Translation" , 1 );
					lookupTable.Add( "_Spanish" , 2 );
					lookupTable.Add( "_Chinese" , 3 );
					lookupTable.Add( "_German" , 4 );
					lookupTable.Add( "_Brazilian" , 5 );
					lookupTable.Add( "_French" , 6 );
					lookupTable.Add( "_Russian" , 7 );
					lookupTable.Add( "_Korean" , 8 );
					// Assigned only after all nine entries are added, so another caller never sees
					// a half-filled table.
					sDataMemberNameLookupTable = lookupTable;
				}
				int index;
				if( sDataMemberNameLookupTable.TryGetValue( colID , out index ) )
				{
					switch( index )
					{
						case 0:
						strResult = _English.ToString();
						break;
						case 1:
						strResult = _Translation.ToString();
						break;
						case 2:
						strResult = _Spanish.ToString();
						break;
						case 3:
						strResult = _Chinese.ToString();
						break;
						case 4:
						strResult = _German.ToString();
						break;
						case 5:
						strResult = _Brazilian.ToString();
						break;
						case 6:
						strResult = _French.ToString();
						break;
						case 7:
						strResult = _Russian.ToString();
						break;
						case 8:
						strResult = _Korean.ToString();
						break;
					}
				}
			}
			return strResult;
		}
		/// <summary>
		/// Meant for debugging: one "{name : value}" block per language, each followed by a space.
		/// </summary>
		public override string ToString()
		{
			string msg = string.Empty;
			msg += "{_English : " + _English.ToString() + "} ";
			msg += "{_Translation : " + _Translation.ToString() + "} ";
			msg += "{_Spanish : " + _Spanish.ToString() + "} ";
			msg += "{_Chinese : " + _Chinese.ToString() + "} ";
			msg += "{_German : " + _German.ToString() + "} ";
			msg += "{_Brazilian : " + _Brazilian.ToString() + "} ";
			msg += "{_French : " + _French.ToString() + "} ";
			msg += "{_Russian : " + _Russian.ToString() + "} ";
			msg += "{_Korean : " + _Korean.ToString() + "} ";
			return msg;
		}
	}
}
