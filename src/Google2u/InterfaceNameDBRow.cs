using UnityEngine;
using System.Collections.Generic;
using StringSplit = System.StringSplitOptions;
using Object = UnityEngine.Object;
namespace Google2u
{
// ####################################################################################
// STRUCTURE CODE - DO NOT EDIT
// ####################################################################################
	[System.Serializable]
	public class InterfaceNameDBRow : IGoogle2uRow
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

		public InterfaceNameDBRow (string __STRING_ID, string __English, string __Translation, string __Spanish, string __Chinese, string __German, string __Brazilian, string __French, string __Russian, string __Korean)
		{
			_English = __English.Trim ();
			_Translation = __Translation.Trim ();
			_Spanish = __Spanish.Trim ();
			_Chinese = __Chinese.Trim ();
			_German = __German.Trim ();
			_Brazilian = __Brazilian.Trim ();
			_French = __French.Trim ();
			_Russian = __Russian.Trim ();
			_Korean = __Korean.Trim ();
		}

		public int Length {
			get { return 9;	}
		}

		public string this [int i] {
			get { return GetStringDataByIndex(i); }
		}

		public string GetStringDataByIndex(int index)
		{
			string s = string.Empty;  

			switch(index)
			{
				case 0: 
					s = _English.ToString();
					break;
				case 1: 
					s = _Translation.ToString();
					break;
				case 2: 
					s = _Spanish.ToString();
					break;
				case 3: 
					s = _Chinese.ToString();
					break;
				case 4: 
					s = _German.ToString();
					break;
				case 5: 
					s = _Brazilian.ToString();
					break;
				case 6: 
					s = _French.ToString();
					break;
				case 7: 
					s = _Russian.ToString();
					break;
				case 8: 
					s = _Korean.ToString();
					break;
				default:
					break;
			}
			return s; 
		}

		public string GetStringData(string colID)
		{
			string s = string.Empty;  

			if(colID != null)
			{
				if(_GoogleColNames == null){
					_GoogleColNames = new Dictionary<string, int>(){
						{"_English", 0},
						{"_Translation", 1},
						{"_Spanish", 2},
						{"_Chinese", 3},
						{"_German", 4},
						{"_Brazilian", 5},
						{"_French", 6},
						{"_Russian", 7},
						{"_Korean", 8},
					};
				}
				int i = 0;
				if(_GoogleColNames.TryGetValue(colID, out i)){
					switch(i){
						case 0:
							s = _English.ToString();
							break;
						case 1:
							s = _Translation.ToString();
							break;
						case 2:
							s = _Spanish.ToString();
							break;
						case 3:
							s = _Chinese.ToString();
							break;
						case 4:
							s = _German.ToString();
							break;
						case 5:
							s = _Brazilian.ToString();
							break;
						case 6:
							s = _French.ToString();
							break;
						case 7:
							s = _Russian.ToString();
							break;
						case 8:
							s = _Korean.ToString();
							break;
						default:
							break;
					}
				}
			}

			return s;
		}	

		private static Dictionary<string, int> _GoogleColNames;
		public override string ToString()
		{
			string s = string.Empty;  

			s += "{_English : "+_English.ToString()+"} ";
			s += "{_Translation : "+_Translation.ToString()+"} ";
			s += "{_Spanish : "+_Spanish.ToString()+"} ";
			s += "{_Chinese : "+_Chinese.ToString()+"} ";
			s += "{_German : "+_German.ToString()+"} ";
			s += "{_Brazilian : "+_Brazilian.ToString()+"} ";
			s += "{_French : "+_French.ToString()+"} ";
			s += "{_Russian : "+_Russian.ToString()+"} ";
			s += "{_Korean : "+_Korean.ToString()+"} ";
			
			return s;
		}
	}
}
// ----------   ----------   ----------   ----------
// details of struct class read
/* ----------   ----------   ----------   ----------
- (instance variable)_English : string -- 
- (instance variable)_Translation : string -- 
- (instance variable)_Spanish : string -- 
- (instance variable)_Chinese : string -- 
- (instance variable)_German : string -- 
- (instance variable)_Brazilian : string -- 
- (instance variable)_French : string -- 
- (instance variable)_Russian : string -- 
- (instance variable)_Korean : string -- 
*///index of all column/variable names
/*_English,_Translation,_Spanish,_Chinese,_German,_Brazilian,_French,_Russian,_Korean,
*/
