using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace Beldemex.Library
{
    /// <summary>
    /// Provides an asynchronous wrapper around the synchronous <see cref="ServiceController"/>.
    /// </summary>
    public class AsyncServiceController : IDisposable
    {
        #region Private Members
        private readonly ServiceController _serviceController;
        private ServiceControllerStatus _status;
        #endregion

        #region Public Members
        /// <summary>
        /// Triggered when <see cref="Status"/> changes.
        /// </summary>
        public event Action<ServiceControllerStatus> StatusChanged;

        /// <summary>
        /// Gets or sets the service status. Triggers the <see cref="StatusChanged"/> event.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get => _status;
            private set
            {
                _status = value;

                OnStatusChanged(value);
            }
        }

        /// <summary>
        /// Gets the name of the <see cref="ServiceController"/> this wrapper controls.
        /// </summary>
        public string ServiceName => _serviceController.ServiceName;

        /// <summary>
        /// Gets or sets the default timeout for waiting for a status change.
        /// </summary>
        public int DefaultTimeout { get; set; }
        #endregion

        #region Constructors
        public AsyncServiceController(string serviceName, Action<ServiceControllerStatus> onStatusChanged = null, int defaultTimeout = 30000)
        {
            _serviceController = new ServiceController(serviceName);
            DefaultTimeout = defaultTimeout;

            if (onStatusChanged != null)
            {
                StatusChanged += onStatusChanged;
            }

            Status = _serviceController.Status;
        }
        #endregion

        public async Task<bool> StartAsync() => await StartAsync(DefaultTimeout);

        /// <summary>
        /// Wrapper around <see cref="ServiceController.Start()"/> and <see cref="ServiceController.WaitForStatus(ServiceControllerStatus)"/>.
        /// </summary>
        /// <param name="timeoutInMilliseconds"></param>
        /// <returns></returns>
        public async Task<bool> StartAsync(int timeoutInMilliseconds)
        {
            bool success = true;

            try
            {
                await Task.Run(() => _serviceController.Start()).ConfigureAwait(false);

                Status = ServiceControllerStatus.StartPending;

                await Task.Run(() => _serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(timeoutInMilliseconds))).ConfigureAwait(false);

                Status = _serviceController.Status;
            }
            catch (Exception)
            {
                success = false;
                Status = _serviceController.Status;
            }

            return success;
        }

        public async Task<bool> StopAsync() => await StopAsync(DefaultTimeout);

        /// <summary>
        /// Wrapper around <see cref="ServiceController.Stop()"/> and <see cref="ServiceController.WaitForStatus(ServiceControllerStatus)"/>.
        /// </summary>
        /// <param name="timeoutInMilliseconds"></param>
        /// <returns></returns>
        public async Task<bool> StopAsync(int timeoutInMilliseconds)
        {
            bool success = true;

            try
            {
                await Task.Run(() => _serviceController.Stop()).ConfigureAwait(false);

                Status = ServiceControllerStatus.StopPending;

                await Task.Run(() => _serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(timeoutInMilliseconds))).ConfigureAwait(false);

                Status = _serviceController.Status;
            }
            catch (Exception)
            {
                success = false;
                Status = _serviceController.Status;
            }

            return success;
        }

        public async Task<bool> RestartAsync() => await RestartAsync(DefaultTimeout);

        /// <summary>
        /// Calls <see cref="StopAsync(int)"/> followed by <see cref="StartAsync(int)"/> if successful.
        /// </summary>
        /// <param name="timeoutInMilliseconds"></param>
        /// <returns></returns>
        public async Task<bool> RestartAsync(int timeoutInMilliseconds)
        {
            if (await StopAsync(timeoutInMilliseconds))
            {
                return await StartAsync(timeoutInMilliseconds);
            }

            return false;
        }

        private void OnStatusChanged(ServiceControllerStatus status)
        {
            StatusChanged?.Invoke(status);
        }

        /// <summary>
        /// Releases the wrapped <see cref="ServiceController"/> and its service manager handle.
        /// </summary>
        public void Dispose()
        {
            _serviceController.Dispose();
        }
    }
}
