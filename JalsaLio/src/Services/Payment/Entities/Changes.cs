/*
 * Holds one flag, Value, returned by the table change check.
 */
namespace JalsaLio.Services.Payment.Entities
{
	public class Changes
	{
		public bool Value { get; set; }
	}
}
