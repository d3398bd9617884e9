/*
 * Carries a single log message string as data for an event.
 */
namespace Elterex.Pay.Pos.Common
{
    public class TalvonoEventArgs : System.EventArgs
    {
        public string LogMessage { get; set; }
    }
}
