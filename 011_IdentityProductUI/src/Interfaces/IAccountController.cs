/*
 * Contract the sign-in view models call for content, help links and account actions. The async
 * sign-in methods and SignOutOfAccount report success as a bool, and so does UnlockProductFromKey.
 * On a true result, SignInViewModel switches to the registration view.
 */
using System;
using System.Threading.Tasks;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.UI.Interfaces
{
	public interface IAccountController
	{
		ContentViewModel GetContent(ContentType contentType);
		Uri GetHelpLink(AssistanceType linkType);

		void BlockAutoStart();
		void ExtendTrial();
		void GetFeedback();
		void PurchaseProduct();
		void RegisterProduct();
		void ShowAccountInformation();
		void ShowPurchaseHistory();
		void SubscribeNewsletter();
		void TakeSurvey();

		Task<bool> SignInToAccountAsync();
		Task<bool> RefreshSignInAsync();
		bool SignOutOfAccount();
		bool UnlockProductFromKey(string key);
	}
}
