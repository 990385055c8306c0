/*
 * Backs a view that registers a Citrix plugin either for the machine or for the current user,
 * chosen by PerMachine, which starts true. The command runs RegisterCitrixPlugin. That method
 * treats any exception as failure, shows a success or error message box and returns the outcome.
 */
using Beldemex.Library;
using System.Threading.Tasks;
using Beldemex.Library.Commands;
using Beldemex.Library.WPF.Properties;
using System.Windows;

namespace Custom_Controls.RegisterCitrixPlugin
{
	public class RegisterCitrixPluginViewModel : SimplifyViewModel
	{
		private IAsyncCommand _registerCitrixPluginCommand = null;

		public bool PerMachine
		{
			get { return _perMachine; }
			set
			{
				_perMachine = value;
				OnPropertyChanged("PerMachine");
			}
		}
		private readonly ICitrixPluginRegister _citrixPluginRegister;
		private bool _perMachine = true;

		public RegisterCitrixPluginViewModel( ICitrixPluginRegister citrixPluginRegister )
		{
			_citrixPluginRegister = citrixPluginRegister;
		}

		/// <summary>
		/// Created on first read and reused afterwards, so every binding gets the same command
		/// instance.
		/// </summary>
		public IAsyncCommand RegisterCitrixPluginCommand => _registerCitrixPluginCommand ?? ( _registerCitrixPluginCommand = new ExecuteConsoleCommandAsync<bool>( () => RegisterCitrixPlugin() ) );

		private async Task<bool> RegisterCitrixPlugin()
		{
			bool uiLogicResult = false;

			try
			{
				if( PerMachine )
				{
					// Only the machine-wide call is wrapped in LoadingViewModel with the
					// Registering text; the per-user call is awaited directly.
					uiLogicResult = await LoadingViewModel.Instance.Execute( _citrixPluginRegister.RegisterCitrixPluginForMachine(), Resources.Registering );
				}
				else
				{
					uiLogicResult = await _citrixPluginRegister.RegisterCitrixPluginForUser();
				}

			}
			catch( System.Exception )
			{
				uiLogicResult = false;
			}

			if( uiLogicResult )
			{
				MessageBox.Show( Resources.RegisterCitrixPluginSuccess, Resources.RegisterCitrixPlugin, MessageBoxButton.OK, MessageBoxImage.Information );
			}
			else
			{
				MessageBox.Show( Resources.RegisterCitrixPluginFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error );
			}

			return uiLogicResult;
		}
	}
}
