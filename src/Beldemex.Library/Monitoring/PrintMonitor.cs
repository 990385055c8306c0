/*
 * Watches either the local print server or one named printer for spooler changes, and republishes
 * each change as a typed .NET event that carries an XML description of what changed. The
 * constructor stores the name and calls Initialize. Initialize opens the printer handle, builds
 * the notify options from a printer field list and a job field list, and stores the resulting
 * change notification as the base class's WaitHandle. Each CollectData call reads one batch of
 * notification records and turns every record into an XML fragment. It then raises the events
 * whose change bits are set. The options in _pno and the WaitHandle are shared by Initialize,
 * CollectData and Dispose, and Dispose releases them in a fixed order.
 */
using System;
using System.Security;
using System.Text;
using Beldemex.Library.WinApi.WinSpool;
namespace Beldemex.Library.Monitoring
{
    /// <summary>
    /// Each instance holds one printer handle, one notify options object and one change
    /// notification from construction until Dispose. Initialize runs inside the constructor, so a
    /// new instance is already registered with the spooler. Callers own the instance and must
    /// dispose it to close those native handles.
    /// </summary>
    public class PrintMonitor : WaitHandleMonitor, IDisposable
    {
        /// <summary>
        /// Holds the name passed to the constructor. Initialize turns an empty name into null, and
        /// null selects the server-wide handle.
        /// </summary>
        private string _printerName;
        /// <summary>
        /// The printer or server handle that the change notification is created from. It is kept
        /// open for the life of the notification and is closed only in Dispose, after the
        /// notification.
        /// </summary>
        private WinApi.SafePrinterHandle _handlePrinter;
        /// <summary>
        /// The single options object used by FindFirstPrinterChangeNotification and by every
        /// FindNextPrinterChangeNotification call. CollectData briefly changes its Flags during a
        /// refresh, and Dispose frees it.
        /// </summary>
        private PRINTER_NOTIFY_OPTIONS _pno;
        /// <summary>
        /// Becomes true after the first Dispose pass, so the native releases in Dispose happen at
        /// most once.
        /// </summary>
        private bool _disposed;
        #region Events
        /// <summary>
        /// Each event below matches one change bit tested at the end of CollectData. When one
        /// notification carries several bits, every matching event gets the same XML string.
        /// Handlers run synchronously on whatever thread is running CollectData, before
        /// base.CollectData is called.
        /// </summary>
        public event EventHandler<PrinterAddedEventArgs> PrinterAdded;
        public event EventHandler<PrinterSetEventArgs> PrinterSet;
        public event EventHandler<PrinterDeletedEventArgs> PrinterDeleted;
        public event EventHandler<PrinterFailedConnectionEventArgs> PrinterFailedConnection;
        public event EventHandler<JobAddedEventArgs> JobAdded;
        public event EventHandler<JobSetEventArgs> JobSet;
        public event EventHandler<JobDeletedEventArgs> JobDeleted;
        public event EventHandler<JobWrittenEventArgs> JobWritten;
        public event EventHandler<FormAddedEventArgs> FormAdded;
        public event EventHandler<FormSetEventArgs> FormSet;
        public event EventHandler<FormDeletedEventArgs> FormDeleted;
        public event EventHandler<PortAddedEventArgs> PortAdded;
        public event EventHandler<PortConfiguredEventArgs> PortConfigured;
        public event EventHandler<PortDeletedEventArgs> PortDeleted;
        public event EventHandler<PrintProcessorAddedEventArgs> PrintProcessorAdded;
        public event EventHandler<PrintProcessorDeletedEventArgs> PrintProcessorDeleted;
        public event EventHandler<PrinterDriverAddedEventArgs> PrinterDriverAdded;
        public event EventHandler<PrinterDriverSetEventArgs> PrinterDriverSet;
        public event EventHandler<PrinterDriverDeletedEventArgs> PrinterDriverDeleted;
        /// <summary>
        /// Raised when the returned mask has the PRINTER_CHANGE_TIMEOUT bit. It gets the same XML
        /// payload as the other events, which may hold no printer or job elements.
        /// </summary>
        public event EventHandler<TimedOutEventArgs> TimedOut;
        #endregion
        /// <summary>
        /// Passing null makes Initialize open the server-wide handle, so this instance reports
        /// changes for the local print server.
        /// </summary>
        public PrintMonitor() : this(null) { }
        /// <summary>
        /// Because Initialize is called here, an exception from opening the handle or creating the
        /// notification reaches the caller of the constructor and no instance is returned.
        /// </summary>
        public PrintMonitor(string printerName)
        {
            // The name must be assigned before Initialize, because Initialize reads it to choose
            // which handle to open.
            _printerName = printerName;
            Initialize();
        }
        /// <summary>
        /// Opens the printer or server handle and registers for every change kind. The wait handle
        /// returned here is what the base class waits on before it calls CollectData.
        /// </summary>
        public override void Initialize()
        {
            // The base initialization runs first. WaitHandle is assigned only at the end of this
            // method, after the printer handle and the options exist.
            base.Initialize();
            // An empty name becomes null, so the handle opened below is for the local print server
            // rather than a named printer.
            if (string.IsNullOrEmpty(_printerName)) _printerName = null;
            // The handle is kept in a field because the notification created below depends on it
            // staying open.
            _handlePrinter = WinSpool.GetPrinterHandle(_printerName);
            // Every change kind is requested here. CollectData then sorts the returned bits into
            // the individual events, so removing a kind from this mask silences its event.
            var flags = PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ALL;
            // These printer fields are the ones the spooler is asked to report, each one handled
            // in CollectData.
            var pnfields = new[]
            {
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SERVER_NAME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PRINTER_NAME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SHARE_NAME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PORT_NAME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DRIVER_NAME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_COMMENT,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_LOCATION,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_FRIENDLY_NAME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DEVMODE,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SEPFILE,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PRINT_PROCESSOR,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PARAMETERS,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DATATYPE,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SECURITY_DESCRIPTOR,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_ATTRIBUTES,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PRIORITY,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DEFAULT_PRIORITY,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_START_TIME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_UNTIL_TIME,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_STATUS,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_STATUS_STRING,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_CJOBS,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_AVERAGE_PPM,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_TOTAL_PAGES,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PAGES_PRINTED,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_TOTAL_BYTES,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_BYTES_PRINTED,
                PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_OBJECT_GUID,
            };
            // These are the job fields requested. Each one maps to an element inside <job> in the
            // event XML.
            var jnfields = new[]
            {
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PRINTER_NAME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_MACHINE_NAME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PORT_NAME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_USER_NAME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_NOTIFY_NAME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DATATYPE,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PRINT_PROCESSOR,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PARAMETERS,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DRIVER_NAME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DEVMODE,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_STATUS,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_STATUS_STRING,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_SECURITY_DESCRIPTOR,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DOCUMENT,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PRIORITY,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_POSITION,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_SUBMITTED,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_START_TIME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_UNTIL_TIME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_TIME,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_TOTAL_PAGES,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PAGES_PRINTED,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_TOTAL_BYTES,
                JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_BYTES_PRINTED
            };
            // The options are built once and kept in _pno, because each later FindNext call must
            // pass the same field lists. A field removed from these arrays stops arriving, and its
            // XML element disappears from the output.
            _pno = new PRINTER_NOTIFY_OPTIONS(pnfields, jnfields);
            // This handle must later be closed with FindClosePrinterChangeNotification, which
            // Dispose does, and not closed as an ordinary wait handle.
            WaitHandle = WinSpool.FindFirstPrinterChangeNotification(_handlePrinter, flags, _pno);
        }
        /// <summary>
        /// Reads one batch of spooler notifications, turns the printer and job fields into XML
        /// fragments, and raises one typed event for each change bit that is set.
        /// </summary>
        protected override void CollectData(bool explicitlyCalled)
        {
            // The returned value is the mask of change bits, and buffer receives the native block
            // of field records for this batch. Both retval and buffer may be replaced later in
            // this method if the spooler reports that records were dropped.
            PRINTER_CHANGE_NOTIFICATIONS retval = WinSpool.FindNextPrinterChangeNotification(WaitHandle, _pno, out WinApi.SafePrinterNotifyInfoBuffer buffer);
            // Stays null when there is no usable buffer, or when a refresh returns none.
            PRINTER_NOTIFY_INFO info = null;
            // Filled only inside the buffer branch. It becomes an empty array rather than null
            // once that branch runs.
            PRINTER_NOTIFY_INFO_DATA[] datas = null;
            // Collects the fragments for printer-type records. It stays empty when no printer
            // records arrive, which gives an empty printer element in the event XML.
            var prnData = new StringBuilder();
            // Collects the fragments for job-type records in the same way, and feeds the job
            // element of the event XML.
            var jobData = new StringBuilder();
            // A null or invalid buffer means the change carried no field data. The change bits in
            // retval are still used below, so events can fire with empty XML.
            if ((buffer != null) && (!buffer.IsInvalid))
            {
                // Only the header struct at the start of the buffer is copied here. The individual
                // records are read later from the same native address, so the buffer must stay
                // alive until then.
                info = Marshaler<PRINTER_NOTIFY_INFO>.MarshalPtr(buffer.DangerousGetHandle());
                // Only version 2 of the notify info layout is expected. Any other version is
                // logged, but parsing still goes ahead.
                if (info.Version != 2)
                    Log.WriteError("Whoa! FindNextPrinterChangeNotification Borked; PRINTER_NOTIFY_INFO.Version = {0}", info.Version);
                // When the spooler flags that notifications were dropped, this buffer is
                // incomplete, so it is released and the full field set is requested again with the
                // REFRESH flag; the refreshed buffer and its return value replace the originals
                // for the rest of the method.
                if ((info.Flags & PRINTER_NOTIFY_INFO_FLAGS.PRINTER_NOTIFY_INFO_DISCARDED) == PRINTER_NOTIFY_INFO_FLAGS.PRINTER_NOTIFY_INFO_DISCARDED)
                {
                    // The log entry is the only outside trace of a refresh. The events still fire
                    // afterwards from the refreshed data.
                    Log.WriteInformation("PRINTER_NOTIFY_INFO discarded, requerying...");
                    // The first buffer is released here because the out argument of the next call
                    // overwrites the only reference to it.
                    buffer.Dispose();
                    // The refresh flag is set on optRefresh, which holds the same reference as
                    // _pno, for this call only: its flags are put back afterwards.
                    var optRefresh = _pno;
                    // The current flags are saved so they can be restored after the refresh call
                    // returns.
                    var previousFlags = optRefresh.Flags;
                    optRefresh.Flags = PRINTER_NOTIFY_OPTIONS_FLAGS.PRINTER_NOTIFY_OPTIONS_REFRESH;
                    retval = WinSpool.FindNextPrinterChangeNotification(WaitHandle, optRefresh, out buffer);
                    // This restores the saved flags on the shared options object. Without it,
                    // every later FindNext call, including those in the next CollectData, would
                    // keep asking for a full refresh.
                    optRefresh.Flags = previousFlags;
                    // A refresh that returns no valid buffer leaves no records to read.
                    info = (buffer != null) && (!buffer.IsInvalid) ? Marshaler<PRINTER_NOTIFY_INFO>.MarshalPtr(buffer.DangerousGetHandle()) : null;
                }
                // Records are read from the live native buffer, so this must happen before the
                // buffer is released.
                datas = info?.GetNotifyInfoDatas(buffer.DangerousGetHandle()) ?? new PRINTER_NOTIFY_INFO_DATA[0];
                // Argument 0 is the element name, 1 is the value and 2 is the Id from the spooler.
                // For a job, Id is the job id. For example, "printerName", "P1", 7 gives
                // <printerName id="7">P1</printerName>.
                var tmpl = "<{0} id=\"{2}\">{1}</{0}>";
                // Each record is written in the order the spooler returns it. Records for several
                // jobs or printers in one buffer are only told apart by their id attribute.
                foreach (var data in datas)
                {
                    // The record type decides which builder gets the fragment. Printer records go
                    // to prnData and job records go to jobData.
                    switch (data.Type)
                    {
                        case PRINTER_NOTIFY_TYPE.PRINTER_NOTIFY_TYPE:
                            {
                                // For printer records, the field code decides which accessor is
                                // read. Strings come from StringValue, numbers from IntValue, the
                                // devmode from DevModeValue, and the two pointer-valued fields
                                // from the raw pBuf.
                                switch (data.PrinterField)
                                {
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SERVER_NAME:
                                        // Every string value passes through
                                        // SecurityElement.Escape, which replaces <, >, &, quotes
                                        // and apostrophes with entities. For example, a server
                                        // name "A&B" is written as A&amp;B.
                                        prnData.AppendFormat(tmpl, "serverName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PRINTER_NAME:
                                        prnData.AppendFormat(tmpl, "printerName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SHARE_NAME:
                                        prnData.AppendFormat(tmpl, "shareName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PORT_NAME:
                                        prnData.AppendFormat(tmpl, "portName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DRIVER_NAME:
                                        prnData.AppendFormat(tmpl, "driverName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_COMMENT:
                                        prnData.AppendFormat(tmpl, "comment", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_LOCATION:
                                        prnData.AppendFormat(tmpl, "location", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    // The devmode differs from the other fields because it is a
                                    // structure, not one value, so it produces a nested element
                                    // rather than a single template line.
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DEVMODE:
                                        {
                                            // The devmode is written in full as one <devmode>
                                            // element whose child elements follow a fixed order.
                                            // The job branch keeps the same element list.
                                            var dm = data.DevModeValue;
                                            // Only the outer devmode element carries the id
                                            // attribute. The child elements have none.
                                            prnData.AppendFormat("<devmode id=\"{0}\">", data.Id);
                                            // Numeric and enum members are written unescaped. Of
                                            // the devmode members, only DeviceName and FormName
                                            // are passed through Escape.
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "bitsPerPel", dm.BitsPerPel);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "collate", dm.Collate);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "color", dm.Color);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "copies", dm.Copies);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "defaultSource", dm.DefaultSource);
                                            // The device name is a string, so it is escaped like
                                            // the top-level string fields.
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "deviceName", SecurityElement.Escape(dm.DeviceName));
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "displayFlags", dm.DisplayFlags);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "displayFrequency", dm.DisplayFrequency);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "ditherType", dm.DitherType);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "driverExtra", dm.DriverExtra);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "driverVersion", dm.DriverVersion);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "duplex", dm.Duplex);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "fields", dm.Fields);
                                            // The form name is the other string member of the
                                            // devmode, and it is escaped for the same reason.
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "formName", SecurityElement.Escape(dm.FormName));
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "icmIntent", dm.ICMIntent);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "icmMethod", dm.ICMMethod);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "logPixels", dm.LogPixels);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "mediaType", dm.MediaType);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "orientation", dm.Orientation);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "panningHeight", dm.PanningHeight);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "panningWidth", dm.PanningWidth);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "paperLength", dm.PaperLength);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "paperSize", dm.PaperSize);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "paperWidth", dm.PaperWidth);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "pelsHeight", dm.PelsHeight);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "pelsWidth", dm.PelsWidth);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "printQuality", dm.PrintQuality);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "scale", dm.Scale);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "size", dm.Size);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "specVersion", dm.SpecVersion);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "ttOption", dm.TTOption);
                                            prnData.AppendFormat("<{0}>{1}</{0}>", "yResolution", dm.YResolution);
                                            // The closing tag is appended directly because it has
                                            // no arguments to format.
                                            prnData.Append("</devmode>");
                                        }
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SEPFILE:
                                        // This element name is written exactly as spelled here.
                                        // Anything that reads the XML must use that same spelling.
                                        prnData.AppendFormat(tmpl, "seperatorFile", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PRINT_PROCESSOR:
                                        prnData.AppendFormat(tmpl, "printProcessor", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PARAMETERS:
                                        prnData.AppendFormat(tmpl, "parameters", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DATATYPE:
                                        prnData.AppendFormat(tmpl, "datatype", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_SECURITY_DESCRIPTOR:
                                        // Only the address of the native data is recorded here, as
                                        // hex. It points into the notify buffer and is not the
                                        // descriptor's contents.
                                        prnData.AppendFormat(tmpl, "securityDescriptor", "0x" + data.NotifyData.Data.pBuf.ToString("x"), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_ATTRIBUTES:
                                        // The value is cast to the flags enum so the XML holds the
                                        // flag names and not the raw number. Values with no
                                        // matching names are written as digits.
                                        prnData.AppendFormat(tmpl, "attributes", (PRINTER_ATTRIBUTES)data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PRIORITY:
                                        // Plain integer fields pass IntValue through unchanged, so
                                        // the XML holds the number exactly as the spooler reported
                                        // it.
                                        prnData.AppendFormat(tmpl, "priority", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_DEFAULT_PRIORITY:
                                        prnData.AppendFormat(tmpl, "defaultPriority", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_START_TIME:
                                        prnData.AppendFormat(tmpl, "startTime", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_UNTIL_TIME:
                                        prnData.AppendFormat(tmpl, "untilTime", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_STATUS:
                                        // The status value is cast to PRINTER_STATUS, like the
                                        // attributes value, so its text follows the same naming
                                        // rule.
                                        prnData.AppendFormat(tmpl, "status", (PRINTER_STATUS)data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_STATUS_STRING:
                                        prnData.AppendFormat(tmpl, "statusString", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_CJOBS:
                                        // The CJOBS field is written under the element name
                                        // jobCount, not under the field's own name.
                                        prnData.AppendFormat(tmpl, "jobCount", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_AVERAGE_PPM:
                                        prnData.AppendFormat(tmpl, "averagePPM", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_TOTAL_PAGES:
                                        prnData.AppendFormat(tmpl, "totalPages", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_PAGES_PRINTED:
                                        prnData.AppendFormat(tmpl, "pagesPrinted", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_TOTAL_BYTES:
                                        prnData.AppendFormat(tmpl, "totalBytes", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_BYTES_PRINTED:
                                        prnData.AppendFormat(tmpl, "bytesPrinted", data.IntValue, data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_OBJECT_GUID:
                                        // As with the security descriptor, only the address is
                                        // written, not the GUID value.
                                        prnData.AppendFormat(tmpl, "objectGUID", "0x" + data.NotifyData.Data.pBuf.ToString("x"), data.Id);
                                        break;
                                    case PRINTER_NOTIFY_FIELDS.PRINTER_NOTIFY_FIELD_FRIENDLY_NAME:
                                        // This case sits last in the switch, but its fragment is
                                        // still placed in the XML wherever the spooler's record
                                        // order puts it.
                                        prnData.AppendFormat(tmpl, "friendlyName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    // Fields not handled here are skipped without a trace.
                                    default:
                                        // Fields without a case here add nothing to prnData and
                                        // raise no error.
                                        break;
                                }
                            }
                            // This break leaves the outer type switch once the printer field has
                            // been handled.
                            break;
                        // Job records use the same template as printer records. The spooler's Id
                        // is the job id, so fragments from different jobs in one batch can be
                        // grouped by the id attribute.
                        case PRINTER_NOTIFY_TYPE.JOB_NOTIFY_TYPE:
                            {
                                // The job field code is read through JobField rather than
                                // PrinterField, because the same numeric code means different
                                // fields for the two record types.
                                switch (data.JobField)
                                {
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PRINTER_NAME:
                                        // A printerName element can therefore appear under both
                                        // printer and job, one written from each record type.
                                        jobData.AppendFormat(tmpl, "printerName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_MACHINE_NAME:
                                        jobData.AppendFormat(tmpl, "machineName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PORT_NAME:
                                        jobData.AppendFormat(tmpl, "portName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_USER_NAME:
                                        jobData.AppendFormat(tmpl, "userName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_NOTIFY_NAME:
                                        jobData.AppendFormat(tmpl, "notifyName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DATATYPE:
                                        jobData.AppendFormat(tmpl, "dataType", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PRINT_PROCESSOR:
                                        jobData.AppendFormat(tmpl, "printProcessor", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PARAMETERS:
                                        jobData.AppendFormat(tmpl, "parameters", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DRIVER_NAME:
                                        jobData.AppendFormat(tmpl, "driverName", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DEVMODE:
                                        {
                                            // The job devmode is written with the same child
                                            // element list and order as the printer devmode. A
                                            // change to one list should be mirrored in the other.
                                            var dm = data.DevModeValue;
                                            // As in the printer branch, the id sits only on the
                                            // devmode element, and here it is the job id.
                                            jobData.AppendFormat("<devmode id=\"{0}\">", data.Id);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "bitsPerPel", dm.BitsPerPel);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "collate", dm.Collate);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "color", dm.Color);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "copies", dm.Copies);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "defaultSource", dm.DefaultSource);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "deviceName", SecurityElement.Escape(dm.DeviceName));
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "displayFlags", dm.DisplayFlags);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "displayFrequency", dm.DisplayFrequency);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "ditherType", dm.DitherType);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "driverExtra", dm.DriverExtra);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "driverVersion", dm.DriverVersion);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "duplex", dm.Duplex);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "fields", dm.Fields);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "formName", SecurityElement.Escape(dm.FormName));
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "icmIntent", dm.ICMIntent);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "icmMethod", dm.ICMMethod);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "logPixels", dm.LogPixels);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "mediaType", dm.MediaType);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "orientation", dm.Orientation);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "panningHeight", dm.PanningHeight);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "panningWidth", dm.PanningWidth);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "paperLength", dm.PaperLength);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "paperSize", dm.PaperSize);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "paperWidth", dm.PaperWidth);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "pelsHeight", dm.PelsHeight);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "pelsWidth", dm.PelsWidth);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "printQuality", dm.PrintQuality);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "scale", dm.Scale);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "size", dm.Size);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "specVersion", dm.SpecVersion);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "ttOption", dm.TTOption);
                                            jobData.AppendFormat("<{0}>{1}</{0}>", "yResolution", dm.YResolution);
                                            jobData.Append("</devmode>");
                                        }
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_STATUS:
                                        // The job status is written through the JOB_STATUS enum's
                                        // text, in the same way as the printer status.
                                        jobData.AppendFormat(tmpl, "status", (JOB_STATUS)data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_STATUS_STRING:
                                        jobData.AppendFormat(tmpl, "statusString", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_SECURITY_DESCRIPTOR:
                                        // As in the printer branch, only the hex address of the
                                        // job's security descriptor data is recorded.
                                        jobData.AppendFormat(tmpl, "securityDescriptor", "0x" + data.NotifyData.Data.pBuf.ToString("x"), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_DOCUMENT:
                                        // Document names are escaped, so a name containing "<"
                                        // stays text inside the element.
                                        jobData.AppendFormat(tmpl, "document", SecurityElement.Escape(data.StringValue), data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PRIORITY:
                                        jobData.AppendFormat(tmpl, "priority", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_POSITION:
                                        // The position value is written as a raw integer.
                                        jobData.AppendFormat(tmpl, "position", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_SUBMITTED:
                                        // Submitted is the only field read as a date, so its text
                                        // format follows the current culture's DateTime
                                        // formatting.
                                        jobData.AppendFormat(tmpl, "submitted", data.DateTimeValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_START_TIME:
                                        // Unlike submitted, the start time and until time are
                                        // written as raw integers with no date conversion.
                                        jobData.AppendFormat(tmpl, "startTime", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_UNTIL_TIME:
                                        jobData.AppendFormat(tmpl, "untilTime", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_TIME:
                                        // Time is also written as a raw integer.
                                        jobData.AppendFormat(tmpl, "time", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_TOTAL_PAGES:
                                        jobData.AppendFormat(tmpl, "totalPages", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_PAGES_PRINTED:
                                        jobData.AppendFormat(tmpl, "pagesPrinted", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_TOTAL_BYTES:
                                        jobData.AppendFormat(tmpl, "totalBytes", data.IntValue, data.Id);
                                        break;
                                    case JOB_NOTIFY_FIELDS.JOB_NOTIFY_FIELD_BYTES_PRINTED:
                                        // The bytes-printed value for a job comes from IntValue,
                                        // the same accessor as the printer's byte counts.
                                        jobData.AppendFormat(tmpl, "bytesPrinted", data.IntValue, data.Id);
                                        break;
                                    // Unhandled job fields are dropped without a trace, in the
                                    // same way as unhandled printer fields.
                                    default:
                                        break;
                                }
                            }
                            // This break leaves the outer type switch after a job record.
                            break;
                        // Notify types other than printer and job are ignored.
                        default:
                            // Records of any other type are skipped, so they add nothing to either
                            // builder.
                            break;
                    }
                }
                // Every record has been read, so the native buffer can go.
                buffer?.Dispose();
            }
            // Events are raised only when at least one change bit is set. One notification can
            // carry several bits, such as a job being added and written, and each matching event
            // fires with the same XML, in the order listed below.
            if ((uint)retval > 0)
            {
                // The XML is built whether or not the buffer held data, so an empty or discarded
                // buffer yields empty printer and job elements, e.g.
                // "<printEvent><printer></printer><job></job></printEvent>". Text values are
                // escaped, so a name with "<" or "&" stays text.
                var eventData = string.Format("<printEvent><printer>{0}</printer><job>{1}</job></printEvent>", prnData.ToString(), jobData.ToString());
                // Each test below is independent, not an else chain. For example, a mask holding
                // the add-job and write-job bits raises JobAdded and then JobWritten, both with
                // the same eventData.
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ADD_PRINTER)) OnPrinterAdded(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_SET_PRINTER)) OnPrinterSet(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_DELETE_PRINTER)) OnPrinterDeleted(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_FAILED_CONNECTION_PRINTER)) OnPrinterFailedConnection(eventData);
                // The job events come after all four printer events, so a handler attached to both
                // kinds always sees the printer event first for the same batch.
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ADD_JOB)) OnJobAdded(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_SET_JOB)) OnJobSet(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_DELETE_JOB)) OnJobDeleted(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_WRITE_JOB)) OnJobWritten(eventData);
                // The form, port, print processor and driver events follow in that fixed order.
                // Reordering these lines changes the order in which handlers run.
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ADD_FORM)) OnFormAdded(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_SET_FORM)) OnFormSet(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_DELETE_FORM)) OnFormDeleted(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ADD_PORT)) OnPortAdded(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_CONFIGURE_PORT)) OnPortConfigured(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_DELETE_PORT)) OnPortDeleted(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ADD_PRINT_PROCESSOR)) OnPrintProcessorAdded(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_DELETE_PRINT_PROCESSOR)) OnPrintProcessorDeleted(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_ADD_PRINTER_DRIVER)) OnPrinterDriverAdded(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_SET_PRINTER_DRIVER)) OnPrinterDriverSet(eventData);
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_DELETE_PRINTER_DRIVER)) OnPrinterDriverDeleted(eventData);
                // TimedOut is tested last, so any other events in the same mask are raised before
                // it.
                if (GetServerChange(retval, PRINTER_CHANGE_NOTIFICATIONS.PRINTER_CHANGE_TIMEOUT)) OnTimedOut(eventData);
            }
            // The base class runs only after all typed events have been raised, and OnDataChanged
            // fires last, once per call, even when retval is zero.
            base.CollectData(explicitlyCalled);
            // OnDataChanged runs after base.CollectData. Its listeners are therefore notified only
            // after every typed event handler for this batch has returned.
            OnDataChanged();
        }
        /// <summary>
        /// A change is reported only when every bit of the test value is set in the returned mask.
        /// For a test value covering several bits, such as a combined mask, a partial match counts
        /// as no change.
        /// </summary>
        private static bool GetServerChange(PRINTER_CHANGE_NOTIFICATIONS pcnf, PRINTER_CHANGE_NOTIFICATIONS test)
        {
            // ANDing with test keeps only the bits they share. For example, if pcnf holds the
            // add-job and write-job bits and test is the add-job bit, the result equals test and
            // the method returns true. If test is the set-job bit, the result lacks it and the
            // method returns false.
            return (pcnf & test) == test;
        }
        /// <summary>
        /// Each On method reads its event delegate once through ?.Invoke. When no handler is
        /// attached, nothing happens and no args object is created. Otherwise a new args object
        /// wrapping the XML string is built for that single raise.
        /// </summary>
        protected void OnPrinterAdded(string eventData) { PrinterAdded?.Invoke(this, new PrinterAddedEventArgs(eventData)); }
        protected void OnPrinterSet(string eventData) { PrinterSet?.Invoke(this, new PrinterSetEventArgs(eventData)); }
        protected void OnPrinterDeleted(string eventData) { PrinterDeleted?.Invoke(this, new PrinterDeletedEventArgs(eventData)); }
        protected void OnPrinterFailedConnection(string eventData) { PrinterFailedConnection?.Invoke(this, new PrinterFailedConnectionEventArgs(eventData)); }
        /// <summary>
        /// Each On method is protected, so a derived class can raise any of these events with its
        /// own XML string. It follows the same pattern as OnPrinterAdded.
        /// </summary>
        protected void OnJobAdded(string eventData) { JobAdded?.Invoke(this, new JobAddedEventArgs(eventData)); }
        protected void OnJobSet(string eventData) { JobSet?.Invoke(this, new JobSetEventArgs(eventData)); }
        protected void OnJobDeleted(string eventData) { JobDeleted?.Invoke(this, new JobDeletedEventArgs(eventData)); }
        protected void OnJobWritten(string eventData) { JobWritten?.Invoke(this, new JobWrittenEventArgs(eventData)); }
        /// <summary>
        /// The form event raisers wrap the same XML string in their own args types.
        /// </summary>
        protected void OnFormAdded(string eventData) { FormAdded?.Invoke(this, new FormAddedEventArgs(eventData)); }
        protected void OnFormSet(string eventData) { FormSet?.Invoke(this, new FormSetEventArgs(eventData)); }
        protected void OnFormDeleted(string eventData) { FormDeleted?.Invoke(this, new FormDeletedEventArgs(eventData)); }
        /// <summary>
        /// The port event raisers follow the same pattern.
        /// </summary>
        protected void OnPortAdded(string eventData) { PortAdded?.Invoke(this, new PortAddedEventArgs(eventData)); }
        protected void OnPortConfigured(string eventData) { PortConfigured?.Invoke(this, new PortConfiguredEventArgs(eventData)); }
        protected void OnPortDeleted(string eventData) { PortDeleted?.Invoke(this, new PortDeletedEventArgs(eventData)); }
        /// <summary>
        /// The print processor and driver raisers below follow the same pattern.
        /// </summary>
        protected void OnPrintProcessorAdded(string eventData) { PrintProcessorAdded?.Invoke(this, new PrintProcessorAddedEventArgs(eventData)); }
        protected void OnPrintProcessorDeleted(string eventData) { PrintProcessorDeleted?.Invoke(this, new PrintProcessorDeletedEventArgs(eventData)); }
        protected void OnPrinterDriverAdded(string eventData) { PrinterDriverAdded?.Invoke(this, new PrinterDriverAddedEventArgs(eventData)); }
        protected void OnPrinterDriverSet(string eventData) { PrinterDriverSet?.Invoke(this, new PrinterDriverSetEventArgs(eventData)); }
        protected void OnPrinterDriverDeleted(string eventData) { PrinterDriverDeleted?.Invoke(this, new PrinterDriverDeletedEventArgs(eventData)); }
        /// <summary>
        /// OnTimedOut is raised with whatever XML the batch produced, even when that XML holds no
        /// printer or job elements.
        /// </summary>
        protected void OnTimedOut(string eventData) { TimedOut?.Invoke(this, new TimedOutEventArgs(eventData)); }

        #region IDisposable Members
        /// <summary>
        /// Frees the notify options and closes the change notification and the printer handle only
        /// when disposing is true. The base Dispose always runs, even if the cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The try/finally makes sure base.Dispose runs even if a release below throws.
            try
            {
                // On a repeated call this whole block is skipped. The finally still runs, so
                // base.Dispose is called on every call.
                if (!_disposed)
                {
                    // The three native holders are released only on this path. A call with false
                    // releases none of them here.
                    if (disposing)
                    {
                        // The options are freed before the notification is closed. Nothing in this
                        // method uses _pno after this point.
                        if (_pno != null) _pno.Dispose();
                        // The notification must be closed through this call, not as an ordinary
                        // wait handle, as noted in Initialize. WaitHandle is not cleared here.
                        if (WaitHandle != null) WinSpool.FindClosePrinterChangeNotification(WaitHandle);
                        // The printer handle is closed after the notification that uses it.
                        if (_handlePrinter != null)
                        {
                            // Disposing the safe handle closes the printer or server handle that
                            // the notification was created from.
                            _handlePrinter.Dispose();
                            // The field is cleared so nothing later in this instance reaches a
                            // closed handle.
                            _handlePrinter = null;
                        }
                    }
                    // The flag is set on both paths, so the releases above run at most once for
                    // this instance.
                    _disposed = true;
                }
            }
            finally
            {
                // The base class cleanup runs last, after the notification and the printer handle
                // have been released.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
