/*
 * Carries one notification's title, message, display timeout and caller-defined type; every title
 * or message is cut to at most 63 characters as it is assigned.
 */
namespace Beldemex.Library.Notification.Models
{
    public class Notification<TNotificationType>
    {
        private const int MAX_LENGTH = 63;
        private string _Title;
        private string _Message;
        public string Title
        {
            get { return _Title; }
            set
            {
                // A 70-character title keeps characters 0 to 62, a shorter one is stored whole,
                // and a null value throws here.
                var len = (value.Length > MAX_LENGTH) ? MAX_LENGTH : value.Length;
                _Title = value.Substring(0, len);
            }
        }
        public TNotificationType NotificationType { get; set; }
        public string Message
        {
            get { return _Message; }
            set
            {
                var len = (value.Length > MAX_LENGTH) ? MAX_LENGTH : value.Length;
                _Message = value.Substring(0, len);
            }
        }

        public int TimeoutInMilliseconds { get; set; }

        /// <summary>
        /// Assigns through the property setters, so the title and message passed in are trimmed the
        /// same way.
        /// </summary>
        public Notification(string title, TNotificationType notificationType, string message = "", int timeoutInMilliseconds = 1000)
        {
            Title = title;
            Message = message;
            TimeoutInMilliseconds = timeoutInMilliseconds;
            NotificationType = notificationType;
        }
    }
}
