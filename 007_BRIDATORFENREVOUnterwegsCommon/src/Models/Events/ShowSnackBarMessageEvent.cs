/*
 * Defines a Prism pub-sub event whose payload carries a snackbar message plus an optional command
 * label and callback, both null when a publisher passes only the message.
 */
using Prism.Events;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class ShowSnackBarMessageEvent : PubSubEvent<ShowSnackBarMessageEventParams> { }
    public class ShowSnackBarMessageEventParams
    {
        public ShowSnackBarMessageEventParams(string message, string commandText = null, Action action = null)
        {
            Message = message;
            CommandText = commandText;
            Action = action;
        }
        public string Message { get; }
        public string CommandText { get; }
        public Action Action { get; }
    }
}
