namespace JalsaLio.Common.Entities
{
    /// <summary>
    /// An entity that tells the validation error of each of its properties; null means valid.
    /// </summary>
    public interface IValidationEntity
    {
        string GetError(string propertyName);
    }
}
