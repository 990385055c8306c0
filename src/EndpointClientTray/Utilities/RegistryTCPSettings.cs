/*
 * Holds the tray's endpoint settings as bindable properties. Each setter except
 * InstalledProgramMode and IsDirty stores the value, sets IsDirty and raises a change
 * notification, so a bound view sees both the edit and the unsaved state. The server and
 * credential setters also notify ConnectBtnEnabled, because that property is computed from them
 * and has no setter of its own. The ProgramMode values decide which native DLL the EndpointDLL
 * wrappers call.
 */
using System;
using Microsoft.Win32;
using Beldemex.Library;
using EndpointClientTray.Properties;


namespace EndpointClientTray.Utilities
{
    /// <summary>
    /// Main observable class managing all endpoint registry settings.
    /// </summary>
    public class RegistryTCPSettings : ObservableObject
    {
        /// <summary>
        /// EndpointDLL sends Endpoint and Scanning to one DLL each. Every other value, including
        /// Invalid and None, goes to the branch that calls both DLLs, endpoint first. In Initialize
        /// and ConnectToGateway the calls are joined with &amp;&amp;, so a failed endpoint call
        /// skips the scanning one.
        /// </summary>
        public enum eProgramMode
        {
            Invalid,
            Endpoint,
            Scanning,
            Both,
            /// <summary>
            /// Neither product is installed; the tray does not start.
            /// </summary>
            None
        }

        private string _installPath;
        public string InstallPath
        {
            get { return _installPath; }
            set
            {
                _installPath = value;
                IsDirty = true;
                OnPropertyChanged("InstallPath");
            }
        }

        private string _version;
        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                IsDirty = true;
                OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter neither marks the settings dirty nor raises a
        /// notification, so assigning it does not update bindings or flag unsaved changes.
        /// </summary>
        private eProgramMode _installedProgramMode;
        public eProgramMode InstalledProgramMode
        {
            get { return _installedProgramMode; }
            set
            {
                _installedProgramMode = value;
            }
        }

        private eProgramMode _programMode;
        public eProgramMode ProgramMode
        {
            get { return _programMode; }
            set
            {
                _programMode = value;
                // Raises only ProgramMode, since ConnectBtnEnabled does not depend on the mode.
                IsDirty = true;
                OnPropertyChanged("ProgramMode");        
            }
        }

        private bool _autoLogin;
        public bool AutoLogin
        {
            get { return _autoLogin; }
            set
            {
                _autoLogin = value;
                IsDirty = true;
                OnPropertyChanged("AutoLogin");
            }
        }

        private bool _rememberCredentials;
        public bool RememberCredentials
        {
            get { return _rememberCredentials; }
            set
            {
                _rememberCredentials = value;
                IsDirty = true;
                OnPropertyChanged("RememberCredentials");
            }
        }

        private uint _serverPort;
        public uint ServerPort
        {
            get { return _serverPort; }
            set
            {
                _serverPort = value;
                IsDirty = true;
                OnPropertyChanged("ServerPort");
                // ConnectBtnEnabled is derived from this value, so bindings are told that it may
                // have changed as well.
                OnPropertyChanged("ConnectBtnEnabled");
            }
        }

        private string _serverAddress;
        public string ServerAddress
        {
            get { return _serverAddress; }
            set
            {
                _serverAddress = value;
                IsDirty = true;
                OnPropertyChanged("ServerAddress");
                OnPropertyChanged("ConnectBtnEnabled");
            }
        }
        
        private string _userDomain;
        public string UserDomain
        {
            get { return _userDomain; }
            set
            {
                _userDomain = value;
                IsDirty = true;
                OnPropertyChanged("UserDomain");
                OnPropertyChanged("ConnectBtnEnabled");
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                IsDirty = true;
                OnPropertyChanged("UserName");
                OnPropertyChanged("ConnectBtnEnabled");
            }
        }

        private string _userPassword;
        public string UserPassword
        {
            get { return _userPassword; }
            set
            {
                _userPassword = value;
                IsDirty = true;
                OnPropertyChanged("UserPassword");
                OnPropertyChanged("ConnectBtnEnabled");
            }
        }

        private bool _jobMessages;
        public bool JobMessages
        {
            get { return _jobMessages; }
            set
            {
                _jobMessages = value;
                IsDirty = true;
                OnPropertyChanged("JobMessages");
            }
        }

        private bool _isDirty;
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                // The setter does not set IsDirty on itself, and it still notifies when the value
                // is cleared to false. The other setters set it to true on every edit, even when
                // it is already true.
                _isDirty = value;
                OnPropertyChanged("IsDirty");
            }
        }

        public bool ConnectBtnEnabled
        {
            get
            {
                bool connectEnabled = false;

                // All five values must be set, so a port of 0 or any empty string gives false. For
                // example, port 9100 with all four strings non-empty gives true. A port of 0 stops
                // the check before any string is read. Past that point the strings must be
                // non-null, because Length is read directly.
                if ((this.ServerPort > 0) && (this.ServerAddress.Length > 0) && (this.UserDomain.Length > 0) && (this.UserName.Length > 0) && (this.UserPassword.Length > 0))
                    connectEnabled = true;

                return connectEnabled;
            }
        }
    }
}
