/*
Teacher Gift
*/
public class TeacherGiftId
{
	/// <summary>
	/// Three gift ids, Gold, Food and Turn, numbered 1 to 3.
	/// </summary>
	public const int TeacherGift_Gold = 1;
	public const int TeacherGift_Food = 2;
	public const int TeacherGift_Turn = 3;
}
