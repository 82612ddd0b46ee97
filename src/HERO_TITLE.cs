/// <summary>
/// Glory levels (GameModel.Level) that bound teachers and students.
/// </summary>
public enum HERO_TITLE {
    // Inferred: ChatUI and FriendsUI treat Level > 7 as a teacher.
    HEROIC = 7,
    // Inferred: FriendsUI treats Level < 8 as a student.
    LEGENDARY = 8
}
