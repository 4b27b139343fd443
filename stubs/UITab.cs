/*
 * Stands in for the UI asset's tab (UnityEngine.UI.UITab): the game only switches it on and off.
 */
namespace UnityEngine.UI
{
	public class UITab : MonoBehaviour
	{
	}
}
