/*
 * Declares two day-count constants, each 30, named for invite validity and reminders.
 */
namespace Alnotra.Core.Data.Practices;

public sealed class PracticeClientService
{
    public const int InviteValidDays = 30;
    public const int ReminderDays = 30;
}
