/*
 * Exposes a Windows service to data binding by tracking its state as a ServiceStatus and offering
 * start, stop and restart commands. Status changes reported by an AsyncServiceController are
 * mapped by ControllerStatusToViewModelStatus and raised as property changes. Each command runs an
 * async method that calls the controller with TimeoutInMilliseconds. If the call fails or there is
 * no controller, that method shows an error message box naming ServiceName, then returns the
 * outcome. When the controller cannot be created or is passed as null, Status becomes NotAvailable
 * and every command then returns false.
 */
using System;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.WPF.Properties;

namespace Custom_Controls.WindowsServices
{
    public class ServicesViewModel : SimplifyViewModel
    {
        /// <summary>
        /// Null when construction failed or null was passed in, which every command checks before
        /// calling it.
        /// </summary>
        private readonly AsyncServiceController _serviceController;
        private ServiceStatus _status;
        private string _serviceName;
        private int _timeoutInMilliseconds;
        private IAsyncCommand _startServiceCommandAsync;
        private IAsyncCommand _stopServiceCommandAsync;
        private IAsyncCommand _restartServiceCommandAsync;

        public ServiceStatus Status
        {
            get { return _status; }
            private set
            {
                _status = value;
                // Raising the change lets bound views refresh when the status arrives through the
                // StatusChanged callback.
                OnPropertyChanged("Status");
            }
        }

        public string ServiceName
        {
            get { return _serviceName; }
            set
            {
                _serviceName = value;
                OnPropertyChanged("ServiceName");
            }
        }

        public int TimeoutInMilliseconds
        {
            get { return _timeoutInMilliseconds; }
            set
            {
                _timeoutInMilliseconds = value;
                OnPropertyChanged("TimeoutInMilliseconds");
            }
        }

        public ServicesViewModel(string serviceName, int serviceTimeoutInMilliseconds = 30000)
        {
            ServiceName = serviceName;
            TimeoutInMilliseconds = serviceTimeoutInMilliseconds;

            // Any exception from creating the controller is caught, so the field stays null and
            // the view model still builds.
            try
            {
                _serviceController = new AsyncServiceController(ServiceName, ServiceController_StatusChanged, 30000);
            }
            catch (Exception)
            {
                Status = ServiceStatus.NotAvailable;
            }
        }

        public ServicesViewModel(AsyncServiceController serviceController, int serviceTimeoutInMilliseconds = 30000)
        {
            TimeoutInMilliseconds = serviceTimeoutInMilliseconds;

            _serviceController = serviceController;
            if (_serviceController != null)
            {
                // The handler is attached before the current status is read, and the call below
                // fills Status at once instead of waiting for the first change.
                _serviceController.StatusChanged += ServiceController_StatusChanged;
                ServiceController_StatusChanged(_serviceController.Status);
                ServiceName = _serviceController.ServiceName;
            }
            else
            {
                Status = ServiceStatus.NotAvailable;
            }
        }
        public ServicesViewModel(AsyncServiceController serviceController, string customName, int serviceTimeoutInMilliseconds = 30000) : this(serviceController, serviceTimeoutInMilliseconds)
        {
            // The base constructor has already set ServiceName from the controller, so this
            // display name replaces it. It only affects the name shown in error messages.
            ServiceName = customName;
        }
        public IAsyncCommand StartServiceCommandAsync
        {
            get
            {
                // The command is built on first access and then reused, so bindings always get the
                // same instance. The other two command properties work the same way.
                if (_startServiceCommandAsync == null)
                {
                    _startServiceCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => StartServiceAsync());
                }
                return _startServiceCommandAsync;
            }
        }

        public IAsyncCommand StopServiceCommandAsync
        {
            get
            {
                if (_stopServiceCommandAsync == null)
                {
                    _stopServiceCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => StopServiceAsync());
                }
                return _stopServiceCommandAsync;
            }
        }

        public IAsyncCommand RestartServiceCommandAsync
        {
            get
            {
                if (_restartServiceCommandAsync == null)
                {
                    _restartServiceCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => RestartServiceAsync());
                }
                return _restartServiceCommandAsync;
            }
        }

        private async Task<bool> StartServiceAsync()
        {
            // On failure, or with no controller for the service, the message names ServiceName,
            // and false is still returned to the command.
            bool result = _serviceController != null && await _serviceController.StartAsync(TimeoutInMilliseconds);

            if (!result)
            {
                MessageBox.Show(
                    string.Format(Resources.ServiceStartFail, ServiceName),
                    Resources.Error,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
            }

            return result;
        }

        private async Task<bool> StopServiceAsync()
        {
            // The && short-circuits, so a null controller gives false without awaiting anything,
            // and the error message is still shown.
            bool result = _serviceController != null && await _serviceController.StopAsync(TimeoutInMilliseconds);

            if (!result)
            {
                MessageBox.Show(
                    string.Format(Resources.ServiceStopFail, ServiceName),
                    Resources.Error,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error
                );
            }

            return result;
        }

        private async Task<bool> RestartServiceAsync()
        {
            // Start is only tried when stop succeeded. A failed stop shows its own message and
            // returns false, and a failed start shows its own message as well.
            return await StopServiceAsync() && await StartServiceAsync();
        }

        private void ServiceController_StatusChanged(ServiceControllerStatus status)
        {
            // Setting Status goes through its setter, so each mapped change notifies bindings.
            Status = ControllerStatusToViewModelStatus(status);
        }

        private ServiceStatus ControllerStatusToViewModelStatus(ServiceControllerStatus status)
        {
            switch (status)
            {
                case ServiceControllerStatus.Running:
                    return ServiceStatus.Running;
                case ServiceControllerStatus.StartPending:
                    return ServiceStatus.Starting;
                case ServiceControllerStatus.Stopped:
                    return ServiceStatus.Stopped;
                case ServiceControllerStatus.StopPending:
                    return ServiceStatus.Stopping;
                // Paused, PausePending, ContinuePending and any other value all map to
                // NotAvailable.
                default:
                    return ServiceStatus.NotAvailable;
            }
        }
    }
}
