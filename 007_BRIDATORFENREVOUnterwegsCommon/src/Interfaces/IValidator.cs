namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Checks one object of type T and returns true or false.
    /// </summary>
    public interface IValidator<T>
    {
        bool Validate(T obj);
    }
}
