/*
 * Selects which help link a GetHelpLink call returns.
 */
namespace Identity.Product.UI.Interfaces
{
	public enum AssistanceType
	{
		EnteringKey = 0,
		Uninstalling = 1
	}
}
