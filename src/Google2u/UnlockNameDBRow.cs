/*
 * Holds one unlock-name row as nine trimmed language strings; UnlockNameDB.AddRowGeneric builds it
 * from the first ten entries of an imported list, in parameter order.
 */
using System;
namespace Google2u
{
	[System.Serializable]
	public class UnlockNameDBRow : IGoogle2uRow
	{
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
		/// The ID is dropped, so a row's position in Rows identifies it; each other argument must
		/// be non-null, as each is trimmed.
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
	}
}
