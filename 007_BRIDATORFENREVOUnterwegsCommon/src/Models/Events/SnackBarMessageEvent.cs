/*
 * Prism event for a snackbar with a message, optional command text and callback; every argument is
 * optional, and ShowSnackBar defaults to true.
 */
using Prism.Events;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class SnackBarMessageEventParams
    {
        public SnackBarMessageEventParams(string message = null, string commandText = null, Action action = null, bool showSnackBar = true)
        {
            Message = message;
            CommandText = commandText;
            Action = action;
            ShowSnackBar = showSnackBar;
        }

        public Action Action { get; }

        public string CommandText { get; }

        public string Message { get; }

        /// <summary>
        /// Unlike the other properties, ShowSnackBar has a public setter, so anyone holding the
        /// payload can change it after construction.
        /// </summary>
        public bool ShowSnackBar { get; set; }
    }

    public class SnackBarMessageEvent : PubSubEvent<SnackBarMessageEventParams>
    { }
}
