using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Beldemex.Library.WPF.Properties;

namespace Client_Control_Panel.Models.CitrixPluginRegister
{
    public class ScrewDriversCitrixPluginRegistrationProcess
    {
        /// <summary>
        /// Asynchronously runs the executable,
        /// which registers the library at the specific path as a client plugin.
        /// </summary>
        /// <param name="registrationExecutablePath">The path of the executable that runs the registration.</param>
        /// <param name="icaPluginDllPath">The path of the plugin library to be registered.</param>
        /// <param name="perMachine">If set to false, the DLL will be registered to the current user.</param>
        /// <returns>Whether the execution ran successfully.</returns>
        /// <exception cref="FileNotFoundException"></exception>
        public async Task<bool> Start(string registrationExecutablePath, string icaPluginDllPath, bool perMachine = false)
        {
            var success = false;

            // Missing files throw before anything runs, instead of returning false, so callers
            // must handle FileNotFoundException.
            if (!File.Exists(registrationExecutablePath))
            {
                throw new FileNotFoundException(Resources.ICAExecutableNotFound, registrationExecutablePath);
            }

            if (!File.Exists(icaPluginDllPath))
            {
                throw new FileNotFoundException(Resources.ICAPluginNotFound, icaPluginDllPath);
            }

            try
            {
                using (var registerProcess = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        CreateNoWindow = true,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = registrationExecutablePath,
                        Arguments = $@"{(perMachine ? @"-im" : @"-iu")} ""{icaPluginDllPath}"""
                    }
                })
                {
                    // Start and WaitForExit block, so both run off the calling thread. Only exit
                    // code 0 counts as success, and any launch error becomes false.
                    await Task.Run<bool>(registerProcess.Start);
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
