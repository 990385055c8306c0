/*
 * Contract for showing a typed notification or a plain status message.
 */
namespace Beldemex.Library.Notification.Services
{
    public interface INotificationService<TNotificationType>
    {
        void SendNotification(Models.Notification<TNotificationType> notification);
        void SendStatus(string statusMessage);
    }
}
