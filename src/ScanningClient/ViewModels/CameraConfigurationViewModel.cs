/*
 * Camera settings page that reuses the base class's settings loading, saving and close prompt
 * unchanged.
 */
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.ViewModels {
	public class CameraConfigurationViewModel : ConfigurationViewModelBase {
		public CameraConfigurationViewModel(IDataProvider<ScanningClientSettings> settingsService) : base(settingsService) {
		}
	}
}
