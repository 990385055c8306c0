/*
 * Builds a SerialRollingFlatFileTraceListener from its configuration data for the Enterprise
 * Library logging object builder. The Assemble override casts the general listener configuration
 * to the serial rolling variant, resolves a formatter through the inherited GetFormatter, then
 * passes the file, header, footer, roll and time-stamp settings straight to the listener
 * constructor.
 */
using System.Diagnostics;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.ObjectBuilder;
using Beldemex.Library.Logging.TraceListeners;

namespace Beldemex.Library.Logging.Configuration
{
    public class SerialRollingFlatFileTraceListenerAssembler : TraceListenerAsssembler
    {

        #region Constructors & Destructors

        #endregion Constructors & Destructors

        #region Methods

        #region Member:  Assemble

        public override TraceListener Assemble(IBuilderContext context, TraceListenerData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {

            // The cast throws InvalidCastException if configuration of any other type arrives
            // here.
            SerialRollingFlatFileTraceListenerData config = (SerialRollingFlatFileTraceListenerData)objectConfiguration;

            Microsoft.Practices.EnterpriseLibrary.Logging.Formatters.ILogFormatter formatter = this.GetFormatter(context, config.Formatter, configurationSource, reflectionCache);
            // Arguments are passed in the constructor's parameter order, unchanged from the
            // configuration.
            SerialRollingFlatFileTraceListener listener = new SerialRollingFlatFileTraceListener(config.FileName, config.Header, config.Footer, formatter, config.RollSizeKB, config.TimeStampPattern, config.RollFileExistsBehavior, config.RollInterval);

            return listener;

        }

        #endregion Member:  Assemble

        #endregion Methods

    }
}
