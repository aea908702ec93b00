namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// A single method that speaks a given text aloud for accessibility.
    /// </summary>
    public interface IAccessibilityService
    {
        void SpeakText(string speakText);
    }
}
