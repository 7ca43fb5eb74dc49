/*
 * Contract for sending notifications by id and cancelling them by that same id. The second Send
 * also takes a time.
 */
using System;
namespace ALNOVEX.Mobile.SessionTracking.Utilities.Services
{
    public interface IUserNotificationService
    {
        void Send(string title, string body, bool hasSound, int noteId, string channelId);

        void Send(string title, string body, bool hasSound, int noteId, string channelId, DateTime noteTime);

        void Cancel(int noteId);
    }
}
