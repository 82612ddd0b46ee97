/*
 * Holds seven job codes numbered 1 to 7 in declaration order.
 */
using UnityEngine;

public class JobId
{
	public const int job_land_management = 1;
	public const int job_mo_binh = 2;
	public const int job_luyen_binh = 3;
	public const int job_delay_quest = 4;
	public const int job_phat_chuan = 5;
	public const int job_patrol = 6;
	public const int job_guild_quest = 7;
}
