/*
 * A CloudDestinationVm built for one Destination with no services or configuration, whose
 * IsSelected lives in a local field and notifies only on an actual change.
 */
namespace SharedLibrary.Product.UI.ViewModels
{
    public class StubCloudDestinationVm : CloudDestinationVm
    {
        private bool _isSelected;

        public StubCloudDestinationVm(ObsaDex.CloudServices.Api.Apis.Library.Model.Destination destination) : base(null, destination, null, null, true)
        {
        }

        public override bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
