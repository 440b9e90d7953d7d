/*
 * Holds a support request: a subject, a message, a CallMe flag and a list of image strings.
 */
using System.Collections.Generic;

namespace JalsaLio.Services.Customer.Entities
{
	public class SupportRequest
	{
		public string Subject { get; set; }
		public string Message { get; set; }
		public bool CallMe { get; set; }

		public List<string> ImageList { get; set; }
	}
}
