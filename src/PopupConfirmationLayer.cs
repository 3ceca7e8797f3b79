using System;
using com.CYNORIX.PopUpsManager;

/// <summary>
/// Info popup with OK and Cancel buttons; each reports its click and closes the popup.
/// </summary>
public class PopupConfirmationLayer : PopUpInfoLayer
{
	public event Action OnOkClicked;
	public event Action OnCancelClicked;

	public void OkClicked()
	{
		if (OnOkClicked != null)
		{
			OnOkClicked();
		}
		Close();
	}

	public void CancelClicked()
	{
		if (OnCancelClicked != null)
		{
			OnCancelClicked();
		}
		Close();
	}
}
