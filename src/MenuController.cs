using UnityEngine;
using Prime31;

// <summary>
// Base class for menu controllers
// </summary>
public abstract class MenuController : MonoBehaviour {
	public GUIController guiCtrl;

	/// <summary>
	/// Each menu implements what a named button action does.
	/// </summary>
	public abstract void DoButtonAction(string action);
}
