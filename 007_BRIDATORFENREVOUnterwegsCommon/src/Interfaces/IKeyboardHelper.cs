namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Hides the on-screen keyboard through one parameterless call.
    /// </summary>
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
