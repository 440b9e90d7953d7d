namespace JalsaLio.Common.Forms
{
    /// <summary>
    /// Form fields that are validated one at a time; the name is the entity's property name.
    /// </summary>
    public enum FormField
    {
        Username,
        Password
    }
}
