/*
 * Names each screen whose content GetContent supplies.
 */
namespace Identity.Product.UI.Interfaces
{
	public enum ContentType
	{
		Welcome = 0,
		ContinueTrial = 1,
		EnterKey = 2,
		Registration = 3,
		Expired = 4,
		TrialEnded = 5,
		Disconnected = 6
	}
}
