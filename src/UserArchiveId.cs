/// <summary>
/// Twelve integer ids, numbered 1 to 12 without gaps, name role-creation, tutorial-step,
/// question-outcome and daily-quest entries, grouped as constants so callers share one numbering.
/// </summary>
public class UserArchiveId
{
    public const int FirstCreateRole = 1;
    public const int SecondsCreateRole = 2;
    public const int TutorStep1 = 3;
    public const int TutorStep30 = 4;
    public const int TutorStep70 = 5;
    public const int TutorStep100 = 6;
    public const int CompletedQuestion = 7;
    public const int CancelQuestion = 8;
    public const int AcceptedQuestion = 9;
    public const int DeniedQuestion = 10;

    public const int DailyQuest5 = 11;
    public const int DailyQuest10 = 12;
}
