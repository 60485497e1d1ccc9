// Stand-in for Rewired's ControlMapper (the rebinding screen): keeps whether it is open; rebinding is not offered.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
	public class ControlMapper : MonoBehaviour
	{
		bool open;

		public bool isOpen
		{
			get { return open; }
		}

		public void Open()
		{
			open = true;
		}

		/// <summary>Closes the screen; with save set the players' maps are stored as the real one does.</summary>
		public void Close(bool save)
		{
			if (save)
			{
				ReInput.userDataStore.Save();
			}
			open = false;
		}
	}

	// The control mapper's own button; it clicks like the UI button it extends.
	public class CustomButton : UnityEngine.UI.Button
	{
	}
}
