using Beldemex.Library.Notification.Models;
using Xunit;

namespace Beldemex.Tests.Notification
{
    public class NotificationTests
    {
        [Fact]
        public void TitleAndMessageAreCutTo63Characters()
        {
            var notification = new Notification<int>(new string('t', 70), 1, new string('m', 64));

            Assert.Equal(new string('t', 63), notification.Title);
            Assert.Equal(new string('m', 63), notification.Message);
            Assert.Equal(1000, notification.TimeoutInMilliseconds);
        }
    }
}
