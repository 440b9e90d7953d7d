/*
 * Holds an error code and a message for responses.
 */
namespace XPaySDK.Forms
{
    public class ZenrozoError { 

        private string message;

        /// <summary>
        /// Write-only: nothing here can read the message back.
        /// </summary>
        public string Message { set { message = value; } }

        public int Code { get; set; }
    }
}
