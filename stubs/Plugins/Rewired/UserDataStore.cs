// Stand-in for Rewired's UserDataStore: saves the players' controller maps to PlayerPrefs and loads them back.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Rewired
{
	public class UserDataStore
	{
		const string Key = "RewiredUserData";

		/// <summary>Writes every map of every player: one line per binding.</summary>
		public void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Player player in ReInput.players.Players)
			{
				foreach (ControllerMap map in player.controllers.maps.AllMaps)
				{
					foreach (ActionElementMap aem in map.AllMaps)
					{
						sb.Append(player.id).Append('\t').Append((int)map.controllerType).Append('\t').Append(map.controllerId).Append('\t')
							.Append(map.categoryId).Append('\t').Append(map.layoutId).Append('\t').Append(aem.id).Append('\t')
							.Append(aem.actionId).Append('\t').Append(aem.elementIdentifierName).Append('\n');
					}
				}
			}
			PlayerPrefs.SetString(Key, sb.ToString());
			PlayerPrefs.Save();
		}

		/// <summary>Reads back what Save wrote and puts each saved binding back on the matching map entry.</summary>
		public void Load()
		{
			if (!PlayerPrefs.HasKey(Key))
			{
				return;
			}
			string[] lines = PlayerPrefs.GetString(Key).Split('\n');
			foreach (string line in lines)
			{
				string[] f = line.Split('\t');
				if (f.Length != 8)
				{
					continue;
				}
				Player player = ReInput.players.GetPlayer(int.Parse(f[0]));
				if (player == null)
				{
					continue;
				}
				ControllerType type = (ControllerType)int.Parse(f[1]);
				int controllerId = int.Parse(f[2]);
				int categoryId = int.Parse(f[3]);
				int layoutId = int.Parse(f[4]);
				int elementMapId = int.Parse(f[5]);
				foreach (ControllerMap map in player.controllers.maps.AllMaps)
				{
					if (map.controllerType != type || map.controllerId != controllerId || map.categoryId != categoryId || map.layoutId != layoutId)
					{
						continue;
					}
					foreach (ActionElementMap aem in map.AllMaps)
					{
						if (aem.id == elementMapId)
						{
							aem.actionId = int.Parse(f[6]);
							aem.elementIdentifierName = f[7];
						}
					}
				}
			}
		}
	}
}
