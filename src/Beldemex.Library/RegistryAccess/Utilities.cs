using Microsoft.Win32;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Interop;
using Beldemex.Library.Properties;

namespace Beldemex.Library.RegistryAccess
{
    public static class Utilities
    {
        private const string PRINTER_SERVER_INDICATOR = "\\\\";
        private const string PRINTER_SERVER_SEPARATOR = "\\";
        private const string PRINTER_SERVER_FORMAT = "{0} on {1}";
        private const string PRINTER_SERVER_COMMA = ",";
        private const string PROGRAM_DATA_BELDEMEX_DEFAULT = @"C:\ProgramData\Beldemex";


        /// <summary>
        /// The registry helpers report their errors in a message box. Kept apart from the async
        /// methods so that their bodies name no WPF type and also run where WPF is missing.
        /// </summary>
        private static void ShowError(string message)
        {
            System.Windows.MessageBox.Show(message, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        public async static Task<RegistryKey> CreateSubKeyAsync(string sSubKey, bool bHKLM, bool bHKCU)
        {
            RegistryKey rkSubKey = null;

           
            bool bTryHKLM = false;


            try
            {
                if (bHKLM)
                {
                    bTryHKLM = true;
                    // Use Task.Run to execute the operation on a thread-pool thread
                    rkSubKey = await Task.Run(() => Microsoft.Win32.Registry.LocalMachine.CreateSubKey(sSubKey));
                    


                    // The flag is cleared here so that a failure in the user-hive call below is
                    // not retried against the same hive in the catch block.
                    bTryHKLM = false;

                    // CreateSubKey can return null rather than throw, so a null result also falls
                    // back to the user hive when that is allowed.
                    if (rkSubKey == null && bHKCU)
                    {
                        // Again, use Task.Run to perform this synchronous call asynchronously
                        rkSubKey = await Task.Run(() => Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sSubKey));
                    }
                }
                else
                {
                    if (bHKCU)
                    {
                        // Using Task.Run for the synchronous call inside an async method
                        rkSubKey = await Task.Run(() => Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sSubKey));
                    }
                }
            }
            catch (Exception ex)
            {
                // bTryHKLM is still true only when the machine-hive create itself threw, for
                // example from lack of rights. In that case the user hive is retried,
                // synchronously. Exceptions from any later step are reported instead.
                if (bTryHKLM && bHKCU)
                {
                    try
                    {
                        // This part of the catch block executes synchronously
                        rkSubKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sSubKey);
                    }

                    catch (Exception ex2)
                    {
                        ShowError(ex2.Message);
                    }
                }
                else
                    ShowError(ex.Message);
            }
            // The result is null when neither hive was requested or both attempts failed. The
            // caller owns the key and must close it.
            return rkSubKey;
        }

        /// <summary>
        /// Opens the subkey as CreateSubKeyAsync does, runs the action on it and closes it again.
        /// Returns false when the key cannot be opened or the action throws.
        /// </summary>
        public async static Task<bool> UseSubKeyAsync(string sSubKey, bool bHKLM, bool bHKCU, Func<RegistryKey, Task> action)
        {
            RegistryKey key = null;
            try
            {
                key = await CreateSubKeyAsync(sSubKey, bHKLM, bHKCU);
                if (key == null)
                {
                    return false;
                }
                await action(key);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                key?.Close();
            }
        }

        public async static Task<bool> DeleteAllSubkeysAsync(bool fromHKLM, string root)
        {
            bool retbool = false;
            Microsoft.Win32.RegistryKey rk = null;
            
            try
            {
                // Exactly one hive is used, so there is no fallback here. Passing true selects the
                // machine hive only, and false selects the user hive only.
                rk = await CreateSubKeyAsync(root, fromHKLM, !fromHKLM);
                if (rk != null)
                {
                    foreach (string rksubkeyname in rk.GetSubKeyNames())
                    {
                        // Only the children are removed; the root key itself stays. A child that
                        // vanished in the meantime is ignored because throwOnMissing is false.
                        rk.DeleteSubKeyTree(rksubkeyname, false);
                    }
                    retbool = true;
                }
            }
            catch
            {
                // Any failure part way through leaves the earlier children already deleted.
                // Subkeys are not restored.
                retbool = false;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return retbool;
        }

        public static string PrinterNameToRegistryName(string sPrinterName)
        {
            // Backslashes become commas because a backslash inside a registry key name would be
            // taken as a path separator. For example, "\\srv\hp" is stored as ",,srv,hp".
            return (sPrinterName.Replace(PRINTER_SERVER_SEPARATOR, PRINTER_SERVER_COMMA));
        }

        public static string RegistryNameToPrinterName(string sRegistryName)
        {
            // This inverse is lossy: a printer name that already contained a comma comes back with
            // a backslash in its place.
            return (sRegistryName.Replace(PRINTER_SERVER_COMMA, PRINTER_SERVER_SEPARATOR));
        }

        public static string PrinterNameToDisplayName(string sName)
        {
            string sDisplayName = sName;
            string sServer = string.Empty;
            string sPrinter = string.Empty;
            int iSeparatorIndex = 0;

            if ((sName.Contains(PRINTER_SERVER_INDICATOR)))
            {
                iSeparatorIndex = sName.LastIndexOf(PRINTER_SERVER_SEPARATOR);
                // Assumes the name starts with the two-character server prefix and has a separator
                // after the server. For example, "\\srv\hp" gives server "srv" and printer "hp",
                // shown as "hp on srv". If the last separator is within the prefix, the length
                // goes negative and Substring throws.
                sServer = sName.Substring(2, iSeparatorIndex - 2);
                sPrinter = sName.Substring(iSeparatorIndex + 1);
                sDisplayName = string.Format(PRINTER_SERVER_FORMAT, sPrinter, sServer);
            }

            return (sDisplayName);
        }

        public async static Task<string> SDInstallPath()
        {
            RegistryKey rkSubKey = null;
            string sInstallPath = string.Empty;
            try
            {
                // Opened for reading only, so a standard user can read the path and a missing key
                // is not created.
                rkSubKey = await Task.Run(() =>
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client"));

                if (rkSubKey != null)
                {
                    // The cast throws if the value is stored as a non-string type. That exception
                    // is reported by the catch and the result stays empty.
                    sInstallPath = await Task.Run(() => (string)rkSubKey.GetValue("InstallPath", string.Empty));

                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
            finally
            {
                rkSubKey?.Close();
            }

            return sInstallPath;
        }
        
        public static string ProgramDataBeldemexPath()
        {
            string sBeldemexPath = PROGRAM_DATA_BELDEMEX_DEFAULT;

            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // GetFolderPath returns an empty string, not null, when the folder is unavailable. In
            // that case Path.Combine yields the relative "Beldemex".
            if (commonAppData != null) 
            { 
                sBeldemexPath = Path.Combine(commonAppData, "Beldemex");
            }
            return sBeldemexPath;
        }

            public async static Task<string> SuiteVersionAsync()
        {
            Microsoft.Win32.RegistryKey rkSubKey = null;
            string sVersion = string.Empty;
            try
            {
                // Opened for reading only, as SDInstallPath does.
                rkSubKey = await Task.Run(() =>
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                        @"SOFTWARE\Beldemex\Common\"));

                if (rkSubKey != null)
                {
                    sVersion = await Task.Run(() => (string)rkSubKey.GetValue("Version", string.Empty));
                    
                }
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
            finally
            {
                rkSubKey?.Close();
            }

            return sVersion;
        }

        /// <summary>
        /// Retrieves a value of type T from a registry key.
        /// </summary>
        /// <typeparam name="T">The type of the value to retrieve.</typeparam>
        /// <param name="key">The registry key.</param>
        /// <param name="name">The name of the registry value.</param>
        /// <param name="defaultValue">The default value to return if the value does not exist.</param>
        /// <returns>The specified value, or the default value if the value does not exist.</returns>

        public async static Task<T> GetValueAsync<T>(this RegistryKey key, string name, object defaultValue = null)
        {
            // The lambda expression inside Task.Run() is executed on a separate thread
            T returnValue = await Task.Run(() =>
            {
                // The cast unboxes exactly, so it throws when the stored registry type differs
                // from T. For example, a DWORD read as long fails.
                return (T)key.GetValue(name, defaultValue);
            });

            return returnValue;
        }

        /// <summary>
        /// Retrieves a value of an integer enumeration type T from a registry key.
        /// If the retrieved value is not a defined enumeration value, returns the default value.
        /// </summary>
        /// <typeparam name="T">The type of the integer enumeration to retrieve.</typeparam>
        /// <param name="key">The registry key.</param>
        /// <param name="name">The name of the registry value.</param>
        /// <param name="defaultValue">The default value to return if the value does not exist or is not defined.</param>
        /// <returns>The specified value, or the default value.</returns>
        public async static Task<T> GetCoercedIntEnumValueAsync<T>(this RegistryKey key, string name, T defaultValue)
            where T : struct, Enum
        {
            T value = defaultValue;

            // Passing the enum as the default boxes an enum, not an int. When the value is
            // missing, the unboxing cast to int throws.
            int intValue = await key.GetValueAsync<int>(name, defaultValue);
            // Round-tripping through the string and checking IsDefined rejects numbers with no
            // named member. For example, 7 falls back to the default when only 0 to 3 are defined.
            if (Enum.TryParse(intValue.ToString(), out T enumValue) && Enum.IsDefined(typeof(T), enumValue))
            {
                value = enumValue;
            }

            return value;
        }

        public async static Task SetValueAsync(this RegistryKey key, string name, object value)
        {
            await Task.Run(() =>
            {
                key.SetValue(name, value);
            });
        }

        public async static Task DeleteSubKeyTreeAsync(this RegistryKey key, string subkey, bool throwOnMissing = false)
        {
            await Task.Run(() =>
            {
                key.DeleteSubKeyTree(subkey, throwOnMissing);
            });
        }

    }
}
