using System.Windows.Media;
using Identity.Product.UI.Interfaces;
using WPFCommonViewModel.ViewModel;

namespace Identity.Product.UI.ViewModel
{
	/// <summary>
	/// Headline, body text and image of one content screen, as the controller hands them in.
	/// </summary>
	public sealed class ContentViewModel : ViewModelBase, IContent
	{
		private string _headline;
		private string _bodyText;
		private ImageSource _image;

		public string Headline
		{
			get { return _headline; }
			set
			{
				_headline = value;
				OnPropertyChanged("Headline");
			}
		}

		public string BodyText
		{
			get { return _bodyText; }
			set
			{
				_bodyText = value;
				OnPropertyChanged("BodyText");
			}
		}

		public ImageSource Image
		{
			get { return _image; }
			set
			{
				_image = value;
				OnPropertyChanged("Image");
			}
		}
	}
}
