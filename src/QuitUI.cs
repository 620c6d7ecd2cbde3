/*
 * Quit confirmation popup: Quit exits the application and Cancel closes the popup.
 */
using UnityEngine;
using Resource.UI;

public class QuitUI : PopupElement
{
	#region Public Functions

	public void Quit()
	{
		Application.Quit();
	}

	public void Cancel()
	{
		this.Close(false);
	}

	#endregion // Public Functions
}
