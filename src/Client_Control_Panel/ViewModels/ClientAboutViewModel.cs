/*
 * Groups the two child view models for the about screen. One is built from a ScrewDriver file
 * source plus a registry-style key path and a "Version" value name, and the other wraps a Citrix
 * plugin register. Both are created once in the constructor and exposed through properties that
 * raise change notification, so bindings pick them up.
 */
using System;
using System.Collections.Generic;
using Custom_Controls.About;
using Custom_Controls.RegisterCitrixPlugin;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using Beldemex.Library.ScrewDriverFiles;

namespace Client_Control_Panel.ViewModels
{
    public class ClientAboutViewModel : SimplifyViewModel
    {
        #region Fields

        private AboutViewModel _aboutViewModel;

        private RegisterCitrixPluginViewModel _registerCitrixPluginViewModel;

        #endregion

        #region Public Properties

        public AboutViewModel AboutViewModel
        {
            get
            {
                return _aboutViewModel;
            }
            set
            {
                _aboutViewModel = value;
                // The notified name must match the property name exactly, or bindings to
                // AboutViewModel will not refresh.
                OnPropertyChanged("AboutViewModel");
            }
        }

        public RegisterCitrixPluginViewModel RegisterCitrixPluginViewModel
        {
            get
            {
                return _registerCitrixPluginViewModel;
            }
            set
            {
                _registerCitrixPluginViewModel = value;
                OnPropertyChanged("RegisterCitrixPluginViewModel");
            }
        }

        #endregion

        #region Constructors

        public ClientAboutViewModel(IDataSource<IEnumerable<ScrewDriverFile>> fileSource, ICitrixPluginRegister citrixPluginRegister)
        {
            // Assigning through the properties rather than the fields raises change notification
            // during construction.
            AboutViewModel = new AboutViewModel(fileSource, "SOFTWARE\\Beldemex\\ScrewDrivers\\Endpoint Client", "Version");
            RegisterCitrixPluginViewModel = new RegisterCitrixPluginViewModel(citrixPluginRegister);
        }

        #endregion
    }
}
