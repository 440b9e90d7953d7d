/*
 * Error payload with an optional numeric code, a message and a description.
 */
namespace JalsaLio.Common.Entities
{
    public class ErrorReponse
    {
        public int? Code { get; set; }

        public string Message { get; set; }

        public string Description { get; set; }
    }
}
