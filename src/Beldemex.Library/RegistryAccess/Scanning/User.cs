/*
 * Holds one user's session, scanner and client settings as a bindable object that raises a change
 * notification for each property assignment and records that unsaved edits exist. Every setter
 * stores the value, sets IsDirty to true, then notifies listeners, with no check for an unchanged
 * value, so assigning the same value again still marks the object dirty. ClientScanners feeds the
 * computed HasClientScanners flag, and IsDirty stays true until a caller assigns false to it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Beldemex.Library.RegistryAccess.Scanning
{
    public class User : ObservableObject
    {
        /// <summary>
        /// Numeric and enum fields start at their default of zero until assigned.
        /// </summary>
        private int _activeClientId;
        private int _activeProfileId;
        private int _clientScannerId;
        private ConnectionType _connectionType;
        private int _scannerId;
        private int _sessionId;
        private int _sessionLock;
        private IEnumerable<ServerScanner> _clientScanners;
        /// <summary>
        /// Text fields start as string.Empty, so a new User returns empty strings rather than null;
        /// the setters accept null without a guard.
        /// </summary>
        private string _domainName = string.Empty;
        private string _friendlyName = string.Empty;
        private bool _isDirty;
        private string _machineName = string.Empty;
        private string _scannerIdName = string.Empty;
        private string _scannerName = string.Empty;
        private string _userName = string.Empty;
        private string _userSid = string.Empty;

        public int ActiveClientId
        {
            get => _activeClientId;
            set
            {
                _activeClientId = value;
                // IsDirty is assigned before this property's notification, so a handler reacting
                // to ActiveClientId already sees IsDirty as true; the same order holds in every
                // setter below.
                IsDirty = true;
                OnPropertyChanged(nameof(ActiveClientId));
            }
        }

        public int ActiveProfileId
        {
            get => _activeProfileId;
            set
            {
                _activeProfileId = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ActiveProfileId));
            }
        }

        public int ClientScannerId
        {
            get => _clientScannerId;
            set
            {
                _clientScannerId = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ClientScannerId));
            }
        }

        /// <summary>
        /// Like the other setters, assigning the current ConnectionType again still sets IsDirty
        /// and raises both notifications.
        /// </summary>
        public ConnectionType ConnectionType
        {
            get => _connectionType;
            set
            {
                _connectionType = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ConnectionType));
            }
        }

        public string DomainName
        {
            get => _domainName;
            set
            {
                _domainName = value;
                IsDirty = true;
                OnPropertyChanged(nameof(DomainName));
            }
        }

        public string FriendlyName
        {
            get => _friendlyName;
            set
            {
                _friendlyName = value;
                IsDirty = true;
                OnPropertyChanged(nameof(FriendlyName));
            }
        }

        public string MachineName
        {
            get => _machineName;
            set
            {
                _machineName = value;
                IsDirty = true;
                OnPropertyChanged(nameof(MachineName));
            }
        }

        public int ScannerId
        {
            get => _scannerId;
            set
            {
                _scannerId = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ScannerId));
            }
        }

        public string ScannerIdName
        {
            get => _scannerIdName;
            set
            {
                _scannerIdName = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ScannerIdName));
            }
        }

        public string ScannerName
        {
            get => _scannerName;
            set
            {
                _scannerName = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ScannerName));
            }
        }

        public int SessionId
        {
            get => _sessionId;
            set
            {
                _sessionId = value;
                IsDirty = true;
                OnPropertyChanged(nameof(SessionId));
            }
        }

        public int SessionLock
        {
            get => _sessionLock;
            set
            {
                _sessionLock = value;
                IsDirty = true;
                OnPropertyChanged(nameof(SessionLock));
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                IsDirty = true;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string UserSid
        {
            get => _userSid;
            set
            {
                _userSid = value;
                IsDirty = true;
                OnPropertyChanged(nameof(UserSid));
            }
        }
        /// <summary>
        /// Only the sequence reference is stored; adding to or removing from a collection passed in
        /// raises no notification and leaves IsDirty unchanged.
        /// </summary>
        public IEnumerable<ServerScanner> ClientScanners { 
            get
            {
                return _clientScanners;
            }
            set
            {
                _clientScanners = value;
                IsDirty = true;
                OnPropertyChanged(nameof(ClientScanners));
                // HasClientScanners has no setter of its own, so it is notified here to keep
                // bindings on it in step with the new sequence.
                OnPropertyChanged(nameof(HasClientScanners));
            }
        }

        public bool HasClientScanners
        {
            get
            {
                // The null check short-circuits, so an unassigned or null sequence gives false;
                // otherwise Count() is evaluated on each read, so an empty list gives 0 and false,
                // while a single element gives true.
                return _clientScanners != null && _clientScanners.Count() > 0;
            }
        }

        public bool IsDirty
        {
            get => _isDirty;
            set
            {
                // This setter does not mark itself dirty, so assigning false here is the only way
                // to clear the flag after the other properties have set it.
                _isDirty = value;
                OnPropertyChanged(nameof(IsDirty));
            }
        }
    }
}
