using System;
using Google2u;
using System.Collections.Generic;
using UnityEngine;

namespace Google2u
{
	/// <summary>
	/// Component holding the imported dialogue rows. No rows ship, so Rows stays empty and NameDB gives its own
	/// fallback for each name.
	/// </summary>
	public class DialogueNameDB : Google2uComponentBase , IGoogle2uDB 
	{
		/// <summary>
		/// A member's position is the position of its row in Rows (NameDB casts it to an index).
		/// </summary>
		public enum rowIds
		{
		}

		public List<DialogueNameDBRow> Rows = new List<DialogueNameDBRow> ();

		public override void AddRowGeneric (List<string> input)
		{
			Rows.Add (new DialogueNameDBRow (input [0],input [1],input [2],input [3],input [4],input [5],input [6],input [7],input [8],input [9]));
		}

		public  override void Clear()
		{			
			Rows.Clear ();
		}
	}
} // namespace
