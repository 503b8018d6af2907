/*
 * Checks that the purchase view model passes its extend-trial command to the account controller,
 * and that it builds its trial texts from the trial length, the extension days and the product
 * name until a text is assigned directly. The private controller implements each
 * IAccountController member as an empty body or a false or null return. The one exception is
 * ExtendTrial, which counts its calls, so the tests can see what the view model invokes.
 */
using System;
using System.Threading.Tasks;
using Identity.Product.UI.Interfaces;
using Identity.Product.UI.ViewModel;
using Xunit;

namespace IdentityUI.Tests
{
	/// <summary>
	/// The trial part of the sign-in screens, the one view model that loads without WPF: the
	/// sign-in view model, the window and its behaviours need PresentationCore.
	/// </summary>
	public class PurchaseViewModelTests
	{
		[Fact]
		public void ExtendTrialCommandAsksTheController()
		{
			var controller = new Controller();
			// The command runs with a null parameter, and the only effect checked is one call to
			// ExtendTrial.
			new PurchaseViewModel(controller).ExtendTrialCommand.Execute(null);
			Assert.Equal(1, controller.Extended);
		}

		[Fact]
		public void TrialTextsCarryTheTrialFiguresUnlessOverridden()
		{
			// The object initializer sets the figures after the constructor has run, so the texts
			// must pick up the current values when read, not when the view model is built.
			var vm = new PurchaseViewModel(new Controller())
			{
				TrialLength = 30,
				TrialExtensionDays = 15,
				ProductName = "Studio"
			};
			Assert.Contains("30", vm.TryTrialText);
			Assert.Contains("15", vm.ExtendTrialText);
			Assert.Contains("Studio", vm.ExtendTrialText);

			// Once a text is assigned, the getter returns it as given instead of the generated
			// one.
			vm.TryTrialText = "Start";
			Assert.Equal("Start", vm.TryTrialText);
		}

		private sealed class Controller : IAccountController
		{
			/// <summary>
			/// Stays 0 unless the view model calls ExtendTrial.
			/// </summary>
			public int Extended;

			public ContentViewModel GetContent(ContentType contentType) { return null; }
			public Uri GetHelpLink(AssistanceType linkType) { return null; }
			public void BlockAutoStart() { }
			public void ExtendTrial() { Extended++; }
			public void GetFeedback() { }
			public void PurchaseProduct() { }
			public void RegisterProduct() { }
			public void ShowAccountInformation() { }
			public void ShowPurchaseHistory() { }
			public void SubscribeNewsletter() { }
			public void TakeSurvey() { }
			public Task<bool> SignInToAccountAsync() { return Task.FromResult(false); }
			public Task<bool> RefreshSignInAsync() { return Task.FromResult(false); }
			public bool SignOutOfAccount() { return false; }
			public bool UnlockProductFromKey(string key) { return false; }
		}
	}
}
