/*
 * Running, stopped and transition states of a Windows service, plus NotAvailable.
 */
namespace Custom_Controls.WindowsServices
{
    public enum ServiceStatus
    {
        Stopped,
        Running,
        Starting,
        Stopping,
        NotAvailable
    }
}
