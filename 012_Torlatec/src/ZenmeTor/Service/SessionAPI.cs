using Torlatec.Common.User;

#if !SILVERLIGHT

namespace ZenmeTor.Service
{
    public enum APITarget
    {
        Demo, Testing, Live, Development, Internal, Backup, BehindFirewall
    }

    public enum HttpProtocol
    {
        http, https
    }
    public delegate void NotificationHandler(UserNotificationType Notification);
}
#endif
