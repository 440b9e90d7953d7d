/*
 * Kinds of alert that IAlertService.Show can display.
 */
namespace JalsaLio.Services
{
    public enum AlertType
    {
        Error,
        Info,
        Question,
        Confirm,
        Information,
        Ok,
        Success,
        Warning
    }
}
