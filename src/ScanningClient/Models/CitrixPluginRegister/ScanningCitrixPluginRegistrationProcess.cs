using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Beldemex.Library.WPF.Properties;

namespace ScanningClient.Models.CitrixPluginRegister
{
    /// <summary>
    /// Service for handling registration of the Citrix Plugin.
    /// </summary>
    public class ScanningCitrixPluginRegistrationProcess
    {
        /// <summary>
        /// Registers the Citrix plugin.
        /// </summary>
        /// <param name="registrationExecutablePath">The path to the executable that will perform the registration.</param>
        /// <param name="perMachine">Whether or not the user intends to perform a per machine registration.</param>
        /// <returns>true if registration succeeded, otherwise false.</returns>
        public async Task<bool> Start(string registrationExecutablePath, bool perMachine = false)
        {
            var success = false;

            // Make sure the executable actually exists to try and run it.
            if (!File.Exists(registrationExecutablePath))
            {
                // A missing executable throws instead of returning false, because this check sits
                // outside the try block.
                throw new FileNotFoundException(Resources.ICAExecutableNotFound, registrationExecutablePath);
            }

            try
            {
                using (Process registerProcess = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = registrationExecutablePath,
                        Arguments = $@"{(perMachine ? @"-im" : @"-iu")}"
                    }
                })
                {
                    await Task.Run(() => registerProcess.Start());
                    // Waiting for exit runs on a worker thread so the UI does not block. Only exit
                    // code 0 counts as success, and any exception becomes false.
                    await Task.Run(registerProcess.WaitForExit);

                    success = registerProcess.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }
    }
}
