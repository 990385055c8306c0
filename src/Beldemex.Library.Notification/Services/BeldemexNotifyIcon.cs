/*
 * Shows notifications as system-tray balloon tips through a WinForms NotifyIcon and reports
 * balloon clicks back to the caller. The constructor makes the icon visible and hooks the balloon
 * click. SendNotification records the notification's type before showing the balloon, and the
 * click handler raises NotificationClicked with the last recorded type. Status maps onto the
 * icon's hover text, trimmed to 63 characters. Dispose or the finalizer disposes the icon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Beldemex.Library.Notification.Services
{
    /// <summary>
    /// Display Notifications using a TaskBar NotifyIcon
    /// </summary>
    public class BeldemexNotifyIcon<TNotificationType> : INotificationService<TNotificationType>, IDisposable
    {
        private readonly NotifyIcon _systemTrayIcon;

        /// <summary>
        /// Overwritten by each SendNotification call; the click handler reports whatever value it
        /// holds at click time.
        /// </summary>
        private TNotificationType _notificationStatus;
        public event Action<TNotificationType> NotificationClicked;

        private const int MAX_LENGTH = 63;

        public string Status
        {
            get { return _systemTrayIcon.Text; }
            private set
            {
                // This is the same 63-character cut as the notification text: a 100-character
                // status keeps only its first 63.
                var len = (value.Length > MAX_LENGTH) ? MAX_LENGTH : value.Length;
                _systemTrayIcon.Text = value.Substring(0, len);
            }
        }

        public ContextMenuStrip ContextMenuStrip
        {
            get { return _systemTrayIcon.ContextMenuStrip; }
            set { _systemTrayIcon.ContextMenuStrip = value; }
        }

        /// <param name="status">Default: Empty string</param>
        public BeldemexNotifyIcon(string status = "")
        {
            _systemTrayIcon = new NotifyIcon();
            _systemTrayIcon.Icon = Beldemex.Notification.Properties.Resources.BeldemexBlueHorns;
            _systemTrayIcon.BalloonTipClicked += SystemTrayIcon_BalloonTipClicked;
            _systemTrayIcon.Visible = true;
            Status = status;
        }

        ~BeldemexNotifyIcon()
        {
            _systemTrayIcon.Dispose();
        }

        /// <summary>
        /// Removes the icon now, without waiting for the finalizer.
        /// </summary>
        public void Dispose()
        {
            _systemTrayIcon.Dispose();
            // The icon is already disposed, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        public void SendNotification(Models.Notification<TNotificationType> notification)
        {
            _notificationStatus = notification.NotificationType;
            _systemTrayIcon.ShowBalloonTip(notification.TimeoutInMilliseconds,
                notification.Title, notification.Message, ToolTipIcon.Info);
        }

        public void SendStatus(string message)
        {
            Status = message;
        }

        private void SystemTrayIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            // Raised only when at least one handler is subscribed.
            if (NotificationClicked != null)
                NotificationClicked(_notificationStatus);
        }
    }
}
