using UnityEngine;

public class PopupClientSelection : PopupActivity
{
	
	public SelectionActionObjectController mommySelector;
	public SelectionActionObjectController babySelector;

	/// <summary>
	/// Returns the selected mommy config, otherwise null;
	/// </summary>
	/// <returns></returns>
	public ToolConfigStatic GetSelectedMommyConfig()
	{
		// Assumes a current selection and a DataToolConfigStatic on it; otherwise this throws
		// before the null check.
		SelectionActionObjectTap aot = mommySelector.GetCurrentActionObject ();
		DataToolConfigStatic dtcs = aot.GetComponent<DataToolConfigStatic> ();

		if (dtcs.toolConfigStatic != null) 
		{
			return dtcs.toolConfigStatic;
		}
		else
		{
			return null;
		}
	}


	/// <summary>
	/// Returns the selected baby config, otherwise null;
	/// </summary>
	/// <returns></returns>
	public ToolConfigStatic GetSelectedBabyConfig()
	{
		SelectionActionObjectTap aot = babySelector.GetCurrentActionObject ();
		DataToolConfigStatic dtcs = aot.GetComponent<DataToolConfigStatic> ();

		if (dtcs.toolConfigStatic != null) 
		{
			return dtcs.toolConfigStatic;
		}
		else
		{
			return null;
		}
	}

}
