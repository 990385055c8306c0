/*
 * Defines event-argument types for print spooler notifications, each carrying one string payload.
 * The root class stores that string once at construction and exposes it read-only through Data,
 * and every other class only forwards its constructor argument up the chain. Category classes for
 * printers, jobs, forms, ports, print processors and printer drivers sit between the root and the
 * specific change kinds. A handler can therefore accept a category type and receive any of its
 * subclasses.
 */
using System;

namespace Beldemex.Library.Monitoring
{
    // Values passed from the Spooler monitor thread to the service thread.
    public class PrintSpoolerEventArgs : EventArgs
    {
        /// <summary>
        /// Assigned only in the constructor, so Data never changes after creation; no check is
        /// made, so a null argument is stored and later returned as null.
        /// </summary>
        private string _data;

        public string Data
        {
            get { return this._data; }
        }

        public PrintSpoolerEventArgs(string data)
        {
            this._data = data;
        }
    }

    #region Printer EventArgs classes
    /// <summary>
    /// Printer category base: a handler typed for this class also receives the added, set, deleted
    /// and failed-connection kinds below.
    /// </summary>
    public class PrinterEventArgs : PrintSpoolerEventArgs
    {
        public PrinterEventArgs(string data)
            : base(data)
        { }
    }

    public class PrinterAddedEventArgs : PrinterEventArgs
    {
        public PrinterAddedEventArgs(string data)
            : base(data)
        { }
    }

    public class PrinterSetEventArgs : PrinterEventArgs
    {
        public PrinterSetEventArgs(string data)
            : base(data)
        { }
    }

    public class PrinterDeletedEventArgs : PrinterEventArgs
    {
        public PrinterDeletedEventArgs(string data)
            : base(data)
        { }
    }

    /// <summary>
    /// Connection failures are grouped under the printer category, so printer-level handlers see
    /// them alongside the add, set and delete changes.
    /// </summary>
    public class PrinterFailedConnectionEventArgs : PrinterEventArgs
    {
        public PrinterFailedConnectionEventArgs(string data)
            : base(data)
        { }
    }
    #endregion

    #region Job EventArgs classes
    /// <summary>
    /// Job category base: its subclasses are the added, set, deleted and written kinds, plus the
    /// timeout type at the end.
    /// </summary>
    public class JobEventArgs : PrintSpoolerEventArgs
    {
        public JobEventArgs(string data) : base(data)
        { }
    }

    public class JobAddedEventArgs: JobEventArgs
    {
        public JobAddedEventArgs(string data) : base(data)
        { }
    }

    public class JobSetEventArgs : JobEventArgs
    {
        public JobSetEventArgs(string data) : base(data)
        { }
    }

    public class JobDeletedEventArgs : JobEventArgs
    {
        public JobDeletedEventArgs(string data) : base(data)
        { }
    }

    public class JobWrittenEventArgs : JobEventArgs
    {
        public JobWrittenEventArgs(string data) : base(data)
        { }
    }
    #endregion

    #region Form EventArgs classes

    /// <summary>
    /// Form category base, with added, set and deleted kinds only.
    /// </summary>
    public class FormEventArgs : PrintSpoolerEventArgs
    {
        public FormEventArgs(string data) : base(data)
        { }
    }

    public class FormAddedEventArgs : FormEventArgs
    {
        public FormAddedEventArgs(string data) : base(data)
        { }
    }

    public class FormSetEventArgs : FormEventArgs
    {
        public FormSetEventArgs(string data) : base(data)
        { }
    }

    public class FormDeletedEventArgs : FormEventArgs
    {
        public FormDeletedEventArgs(string data) : base(data)
        { }
    }
    #endregion

    #region Port EventArgs classes

    /// <summary>
    /// Port category base; its change kind is called configured rather than set.
    /// </summary>
    public class PortEventArgs : PrintSpoolerEventArgs
    {
        public PortEventArgs(string data) : base(data)
        { }
    }

    public class PortAddedEventArgs : PortEventArgs
    {
        public PortAddedEventArgs(string data) : base(data)
        { }
    }

    public class PortConfiguredEventArgs : PortEventArgs
    {
        public PortConfiguredEventArgs(string data) : base(data)
        { }
    }

    public class PortDeletedEventArgs : PortEventArgs
    {
        public PortDeletedEventArgs(string data) : base(data)
        { }
    }
    #endregion

    #region PrintProcessor EventArgs classes

    /// <summary>
    /// Print processor category base, with only added and deleted kinds and no set kind.
    /// </summary>
    public class PrintProcessorEventArgs : PrintSpoolerEventArgs
    {
        public PrintProcessorEventArgs(string data) : base(data)
        { }
    }

    public class PrintProcessorAddedEventArgs : PrintProcessorEventArgs
    {
        public PrintProcessorAddedEventArgs(string data) : base(data)
        { }
    }

    public class PrintProcessorDeletedEventArgs : PrintProcessorEventArgs
    {
        public PrintProcessorDeletedEventArgs(string data) : base(data)
        { }
    }
    #endregion

    #region Printer Driver EventArgs classes

    /// <summary>
    /// Printer driver category base, with added, set and deleted kinds.
    /// </summary>
    public class PrinterDriverEventArgs : PrintSpoolerEventArgs
    {
        public PrinterDriverEventArgs(string data) : base(data)
        { }
    }

    public class PrinterDriverAddedEventArgs : PrinterDriverEventArgs
    {
        public PrinterDriverAddedEventArgs(string data) : base(data)
        { }
    }

    public class PrinterDriverSetEventArgs : PrinterDriverEventArgs
    {
        public PrinterDriverSetEventArgs(string data) : base(data)
        { }
    }

    public class PrinterDriverDeletedEventArgs : PrinterDriverEventArgs
    {
        public PrinterDriverDeletedEventArgs(string data) : base(data)
        { }
    }
    #endregion

    /// <summary>
    /// Derives from JobEventArgs rather than from the root, so any handler or type check written
    /// for JobEventArgs also matches a timeout.
    /// </summary>
    public class TimedOutEventArgs : JobEventArgs
    {
        public TimedOutEventArgs(string data) : base(data)
        { }
    }
}
