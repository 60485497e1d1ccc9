// Stand-in for the Google2u spreadsheet importer's base types (the generated tables derive from these).
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	public interface IGoogle2uRow
	{
	}

	public interface IGoogle2uDB
	{
	}

	public abstract class Google2uComponentBase : MonoBehaviour
	{
		public abstract void AddRowGeneric(List<string> input);

		public abstract void Clear();
	}
}
