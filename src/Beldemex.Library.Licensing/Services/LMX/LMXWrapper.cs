/*
 * Wraps the LMX licensing library behind one process-wide instance that owns a single LMX handle.
 * Each public operation first calls GetLMX, which under a semaphore creates and initializes the
 * handle on first use and points it at the requested license file or server address; failures
 * there surface as LMXException. Blocking library calls run through Task.Run so callers can await
 * them. The finalizer frees the handle when the instance is collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using XFormation;

namespace Beldemex.Library.Licensing.Services.LMX
{
    public class LMXWrapper
    {
        /// <summary>
        /// Together with the private constructor, this property makes every caller share one
        /// handle.
        /// </summary>
        public static LMXWrapper Instance { get; } = new LMXWrapper();
        private LMXWrapper()
        {
        }
        ~LMXWrapper()
        {
            _lmx?.Free();
        }

        XFormation.LMX _lmx;
        /// <summary>
        /// A count of one lets only one caller at a time create the handle or change its
        /// license-file option.
        /// </summary>
        readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Returns the list filled through the ref argument. Any status other than OK becomes a
        /// plain Exception rather than an LMXException, so the status is not kept.
        /// </summary>
        public async Task<IEnumerable<LMX_LICENSE_INFO>> GetLicenseData(string licensePath)
        {
            var lmx = await GetLMX(licensePath);
            List<LMX_LICENSE_INFO> licenseData = null;
         
            var status = await Task.Run(() => lmx.GetLicenseInfo(ref licenseData));

            if (status != LMX_STATUS.OK)
            {
                throw new Exception("Failed to retrieve LMX license data.");
            }
            return licenseData;
        }

        public async Task<string> GetVersion(string licensePath)
        {
            var lmx = await GetLMX(licensePath);
            // Returns the library's version value in its ToString form.
            return await Task.Run(() => lmx.GetVersion().ToString());
        }

        /// <summary>
        /// Returns a status instead of throwing: a blank address gives INVALID_LICENSE_FILE, a
        /// setup failure gives the status carried by LMXException, and any other result comes from
        /// the license query.
        /// </summary>
        public async Task<LMX_STATUS> TestServerConnection(string serverAddress)
        {
            var sucess = LMX_STATUS.OK;
            if (string.IsNullOrWhiteSpace(serverAddress))
            {
                sucess = LMX_STATUS.INVALID_LICENSE_FILE;
                return sucess;
            }
            XFormation.LMX lmx;
            try
            {
                lmx = await GetLMX(serverAddress);
            }
            catch (LMXException err)
            {
                return err.LMXStatus;
            }
            // Sets an LMX environment value before the server is queried.
            string sTimeout = "BELDEMEX_CONNECTION_TIMEOUT=5";
            await Task.Run(() => _lmx.Putenv(sTimeout));
            
            // Get the license information
            var licenseInfo = new List<LMX_LICENSE_INFO>();
            sucess = await Task.Run(() => _lmx.GetLicenseInfo(ref licenseInfo));


            // On a successful query, the result is the status of the first hardware license; if
            // that entry's LmxStat is CANNOT_CONNECT, that is returned even though the query
            // itself was OK. With no hardware license the result is LICENSE_NOT_FOUND, and a
            // failed query's status is returned as it is.
            if (sucess == LMX_STATUS.OK)
            {
                var firstHardwareKey = licenseInfo.Where(x => x.eLicenseType == LMX_LICENSE_TYPE.HARDWARE).FirstOrDefault();
                if (firstHardwareKey != null)
                { sucess = firstHardwareKey.LmxStat; }
                else
                {
                    sucess = LMX_STATUS.LICENSE_NOT_FOUND;
                }
            }

            return sucess;
        }

        /// <summary>
        /// The license path is set on every call, so the handle points at the latest caller's path;
        /// Init runs only while the handle is null.
        /// </summary>
        async Task<XFormation.LMX> GetLMX(string licensePath)
        {
            LMX_STATUS status = LMX_STATUS.OK;
            await _semaphore.WaitAsync();
            if (_lmx == null)
            {
                status = await Init();
            }
            if (status == LMX_STATUS.OK)
            {
                status = await Task.Run(() => _lmx.SetOption(LMX_SETTINGS.SET_LICENSE_FILE, licensePath));
            }
            _semaphore.Release();

            if (status != LMX_STATUS.OK)
            {
                // The semaphore has already been released when this is thrown, so the failure does
                // not hold the lock.
                throw new LMXException("Failed to initialize LMX.", status);
            }
            return _lmx;
        }

        /// <summary>
        /// Creates the handle and returns the library's Init status; INIT_FAILED is the result only
        /// if no handle exists.
        /// </summary>
        async Task<LMX_STATUS> Init()
        {
            LMX_STATUS result = LMX_STATUS.INIT_FAILED;
            _lmx = new XFormation.LMX();
            if (_lmx != null)
            {
                result = await Task.Run(() => _lmx.Init());
            }
            return result;
        }
    }
}
