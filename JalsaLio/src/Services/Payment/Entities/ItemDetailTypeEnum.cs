namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// What an item detail is.
    /// </summary>
    public enum ItemDetailTypeEnum
    {
        Article
    }
}
