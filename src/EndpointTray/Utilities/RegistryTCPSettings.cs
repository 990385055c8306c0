/*
 * Holds the endpoint client's connection and login settings as bindable properties. Each setter
 * except IsDirty's stores the value, sets IsDirty to true and raises PropertyChanged. The five
 * connection setters also raise it for ConnectBtnEnabled, so a bound control re-reads that derived
 * value. IsDirty's own setter only stores the value and notifies for itself. Assigning the
 * properties one after another, as a load does, therefore leaves the object dirty until IsDirty is
 * set back.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess;

namespace EndpointClientTray.Utilities
{
    public class RegistryTCPSettings : ObservableObject
    {
        string _installPath;
        public string InstallPath
        {
            get { return this._installPath; }
            set { this._installPath = value; this.IsDirty = true; OnPropertyChanged("InstallPath"); }
        }

        string _version;
        public string Version
        {
            get { return this._version; }
            set { this._version = value; this.IsDirty = true; OnPropertyChanged("Version"); }
        }

        bool _autoLogin;
        public bool AutoLogin
        {
            get { return this._autoLogin; }
            set { this._autoLogin = value; this.IsDirty = true; OnPropertyChanged("AutoLogin"); }
        }

        bool _rememberCredentials;  
        public bool RememberCredentials
        {
            get { return this._rememberCredentials; }
            set { this._rememberCredentials = value; this.IsDirty = true; OnPropertyChanged("RememberCredentials"); }
        }

        uint _serverPort;
        public uint ServerPort
        {
            get { return this._serverPort; }
            // Port is one of ConnectBtnEnabled's inputs, so its change is announced for that
            // property as well.
            set { this._serverPort = value; this.IsDirty = true; OnPropertyChanged("ServerPort"); OnPropertyChanged("ConnectBtnEnabled"); }
        }

        string _serverAddress;
        public string ServerAddress
        {
            get { return this._serverAddress;}
            set { this._serverAddress = value; this.IsDirty = true; OnPropertyChanged("ServerAddress"); OnPropertyChanged("ConnectBtnEnabled"); }
        }

        string _userDomain;
        public string UserDomain
        {
            get { return this._userDomain;}
            set { this._userDomain = value; this.IsDirty = true; OnPropertyChanged("UserDomain"); OnPropertyChanged("ConnectBtnEnabled"); }
        }

        string _userName;
        public string UserName
        {
            get { return this._userName;}
            set { this._userName = value; this.IsDirty = true; OnPropertyChanged("UserName"); OnPropertyChanged("ConnectBtnEnabled"); }
        }

        string _userPassword;
        public string UserPassword
        {
            get { return this._userPassword;}
            set { this._userPassword = value; this.IsDirty = true; OnPropertyChanged("UserPassword"); OnPropertyChanged("ConnectBtnEnabled"); }
        }

        bool _jobMessages;
        public bool JobMessages
        {
            get { return this._jobMessages; }
            set { this._jobMessages = value; this.IsDirty = true; OnPropertyChanged("JobMessages"); }
        }

        /// <summary>
        /// Goes true on any other property change. Nothing here clears it, so the caller decides
        /// when the settings count as saved or clean.
        /// </summary>
        bool _isDirty;
        public bool IsDirty
        {
            get { return this._isDirty; }
            set { this._isDirty = value; OnPropertyChanged("IsDirty"); }
         }

        /// <summary>
        /// Has no backing field and is worked out on every read. It is true only when the port is
        /// nonzero and all four strings are non-empty. For example, port 4600 with address, domain
        /// and user filled but password "" gives false. The four strings must be non-null before
        /// this is read, because a new instance leaves them null and Length is called on each.
        /// </summary>
        public bool ConnectBtnEnabled
        {
            get
            {
                var enabled = false;
                if(this.ServerPort > 0
                    && this.ServerAddress.Length > 0
                    && this.UserDomain.Length > 0
                    && this.UserName.Length > 0
                    && this.UserPassword.Length > 0)
                {
                    enabled = true;
                }
                return enabled;
            }
         }
    }
}
