/*
 * Checks that the notify icon cuts a long status and reports the newest notice's kind on a click.
 * The private balloon-click handler is invoked through reflection, so renaming that method breaks
 * this test.
 */
using System.Reflection;
using Beldemex.Library.Notification.Models;
using Beldemex.Library.Notification.Services;
using Xunit;

namespace Beldemex.Tests.Notification
{
    public class BeldemexNotifyIconTests
    {
        private enum Kind { None, Login, Printing }

        [Fact]
        public void StatusIsCutAndAClickReportsTheLatestNoticesType()
        {
            var icon = new BeldemexNotifyIcon<Kind>("Starting");
            Kind clicked = Kind.None;
            icon.NotificationClicked += kind => clicked = kind;

            // An 80-character status is expected back cut to 63 characters.
            icon.SendStatus(new string('s', 80));
            icon.SendNotification(new Notification<Kind>("Company", Kind.Login, "Login required"));
            icon.SendNotification(new Notification<Kind>("Company", Kind.Printing, "Front Desk"));
            // Two notices are sent before the click, so getting Printing shows that the click
            // reports the newest notice, not the first.
            typeof(BeldemexNotifyIcon<Kind>).GetMethod("SystemTrayIcon_BalloonTipClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(icon, new object[] { null, System.EventArgs.Empty });

            Assert.Equal(new string('s', 63), icon.Status);
            Assert.Equal(Kind.Printing, clicked);
        }
    }
}
