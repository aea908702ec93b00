/*
 * Builds a localized notice for an announced time window, "from" the start and optionally "until
 * probably" the end, both formatted as dd.MM.yyyy HH:mm. Both overloads parse their inputs and
 * hand the results to GetText, which returns null unless the start lies in the future.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    public static class AnnouncementHelper
    {
        /// <summary>
        /// Ermittelt den Benachrichtigungstext zu einem Zeitfenster.
        /// </summary>
        /// <param name="startTime">Start</param>
        /// <param name="duration">Dauer in Sekunden</param>
        public static string GetAnnouncementText(string startTime, object duration)
        {
            if (string.IsNullOrWhiteSpace(startTime))
                return null;

            var startTimeParsed = TryParse(startTime);
            DateTime? timeTo = null;
            if (duration != null && startTimeParsed.HasValue)
            {
                // A duration that is not an integer leaves durationSecs at 0, so the end equals
                // the start; "3600" puts the end one hour after the start.
                int.TryParse(duration.ToString(), out var durationSecs);
                timeTo = startTimeParsed.Value.AddSeconds(durationSecs);
            }

            return GetText(startTimeParsed, timeTo);
        }

        /// <summary>
        /// Ermittelt den Benachrichtigungstext zu einem Zeitfenster.
        /// </summary>
        /// <param name="startTime">Start</param>
        /// <param name="endTime">Ende</param>
        public static string GetAnnouncementText(string startTime, string endTime)
        {
            // A blank or unparsable start becomes null in TryParse, which GetText turns into a
            // null result.
            return GetText(TryParse(startTime), TryParse(endTime));
        }

        private static string GetText(DateTime? from, DateTime? to)
        {
            if (!from.HasValue || from.Value <= DateTime.Now)
                return null;

            var text = $"{TranslationHelper.GetResource(TranslationKeys.AnnouncementFrom)} {from.Value:dd.MM.yyyy HH:mm}";
            if (to.HasValue && to.Value >= DateTime.Now)
                text += $" {TranslationHelper.GetResource(TranslationKeys.UntilProbably)} {to.Value:dd.MM.yyyy HH:mm}";

            return text;
        }

        private static DateTime? TryParse(string text)
        {
            // Parses with the current culture's date formats; failure becomes null rather than
            // DateTime.MinValue.
            return DateTime.TryParse(text, out var result) ? (DateTime?)result : null;
        }
    }
}
