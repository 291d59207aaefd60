// Stand-in for the S4 host: the notifications a plug-in shows in the host's message area.
using System;
using System.Collections.Generic;

namespace S4.Plugin.Notifications
{
    public enum Severity
    {
        Info,
        Warning,
        Error,
        Progress,
        Success
    }

    public interface INotification
    {
        string Message { get; }
        string Details { get; }
        Severity Severity { get; }
    }

    public interface INotifications
    {
        IEnumerable<INotification> Items { get; }
        event Action ItemsChanged;
    }
}
