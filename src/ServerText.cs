/// <summary>
/// Names server text entries with int codes 1 to 131, with no gaps. Related entries usually sit
/// next to each other, often as a title and a description, but the pair order and grouping vary.
/// Some names look alike yet have different numbers.
/// </summary>
public class ServerText
{
	public const int  s_text_1 = 1;
	
	/// <summary>
	/// Codes 2 to 6 form one consecutive block, so s_rat_it plus an offset from 0 to 4 lands on one
	/// of them; for example, s_rat_it + 3 is s_rat_nhieu (5).
	/// </summary>
	public const int  s_rat_it = 2;
	
	public const int  s_it = 3;
	
	public const int  s_nhieu = 4;
	
	public const int  s_rat_nhieu = 5;
	
	public const int  s_vo_so = 6;
	
	public const int  s_khong_ro = 7;
	
	public const int  s_item = 8;
	
	public const int  s_clothes = 9;
	
	public const int  s_gem = 10;
	
	public const int  s_vip_reward_title = 11;
	
	public const int  s_vip_reward_des = 12;
	
	/// <summary>
	/// In this pair the description (13) comes before the title (14), and s_nobody_buy follows the
	/// same des-then-title order with 15 and 16.
	/// </summary>
	public const int  s_customer_buy_des = 13;
	
	public const int  s_customer_buy_title = 14;
	
	public const int  s_nobody_buy_des = 15;
	
	public const int  s_nobody_buy_title = 16;
	
	public const int  s_hero = 17;
	
	/// <summary>
	/// Codes 18 to 24 are the s_bc_ group.
	/// </summary>
	public const int  s_bc_recruit_purple_hero = 18;
	
	public const int  s_bc_recruit_gem = 19;
	
	public const int  s_bc_recruit_clothes = 20;
	
	public const int  s_bc_sell_red_clothes = 21;
	
	public const int  s_bc_sell_purple_clothes = 22;
	
	public const int  s_bc_vip = 23;
	
	public const int  s_bc_level_up = 24;
	
	public const int  s_jackpot_item = 25;
	
	public const int  s_jackpot_hero = 26;
	
	public const int  s_jackpot_cash = 27;
	
	public const int  s_noel_2016 = 28;
	
	/// <summary>
	/// Codes 29 to 34 are the guild group.
	/// </summary>
	public const int  s_join_guild = 29;
	
	public const int  s_quit_guild = 30;
	
	public const int  s_kick_out_guild = 31;
	
	public const int  s_promote_vice_president = 32;
	
	public const int  s_promote_president = 33;
	
	public const int  s_president_leave = 34;
	
	public const int  s_lunar_new_year = 35;
	
	/// <summary>
	/// The s_lmc_ codes run from 36 to 44, but s_lmc_finished is 71, apart from the rest.
	/// </summary>
	public const int  s_lmc_nguyen_soai_lose = 36;
	
	public const int  s_lmc_killing_spree = 37;
	
	public const int  s_lmc_shutdown = 38;
	
	public const int  s_lmc_make_room_1 = 39;
	
	public const int  s_lmc_join_room_1 = 40;
	
	public const int  s_lmc_make_room_2 = 41;
	
	public const int  s_lmc_join_room_2 = 42;
	
	public const int  s_lmc_kill_small_box = 43;
	
	public const int  s_lmc_kill_big_box = 44;
	
	public const int  s_dinh_dong_ho_cat = 45;
	
	public const int  s_dinh_thuoc_doc = 46;
	
	public const int  s_dung_dong_ho_cat = 47;
	
	public const int  s_dung_thuoc_doc = 48;
	
	public const int  s_dung_than_hanh = 49;
	
	/// <summary>
	/// s_dung_nhan_sam (50) and s_cl_dung_nhan_sam (116) are separate codes.
	/// </summary>
	public const int  s_dung_nhan_sam = 50;
	
	public const int  s_kill_small_boss = 51;
	
	public const int  s_kill_big_boss = 52;
	
	public const int  s_kill_small_boss_allies = 53;
	
	public const int  s_kill_big_boss_allies = 54;
	
	public const int  s_you_has_been_slain = 55;
	
	public const int  s_request_sent = 56;
	
	/// <summary>
	/// Codes 57 to 70 are title/description pairs with the title first, e.g. s_lost_student_title
	/// 57 and s_lost_student_des 58.
	/// </summary>
	public const int  s_lost_student_title = 57;
	
	public const int  s_lost_student_des = 58;
	
	public const int  s_lost_teacher_title = 59;
	
	public const int  s_lost_teacher_des = 60;
	
	public const int  s_lost_friend_title = 61;
	
	public const int  s_lost_friend_des = 62;
	
	public const int  s_student_purchase_title = 63;
	
	public const int  s_student_purchase_des = 64;
	
	public const int  s_lost_all_student_title = 65;
	
	public const int  s_lost_all_sudent_des = 66;
	
	public const int  s_lost_all_student_title_2 = 67;
	
	public const int  s_lost_all_sudent_des_2 = 68;
	
	public const int  s_teacher_gift_title = 69;
	
	public const int  s_teacher_gift_des = 70;
	
	public const int  s_lmc_finished = 71;
	
	public const int  s_hoa_lu = 72;
	
	public const int  s_tay_phu_liet = 73;
	
	/// <summary>
	/// The tdc entries are not contiguous: start is 74, stop is 75, ready is 78 and the top pair is
	/// 81 and 82.
	/// </summary>
	public const int  s_start_tdc = 74;
	
	public const int  s_stop_tdc = 75;
	
	public const int  s_hero_code_with_hero = 76;
	
	public const int  s_hero_code_with_exp = 77;
	
	public const int  s_ready_tdc = 78;
	
	public const int  s_code_3004_title = 79;
	
	public const int  s_code_3004_des = 80;
	
	public const int  s_top_tdc_title = 81;
	
	public const int  s_top_tdc_des = 82;
	
	public const int  s_code_2_9_title = 83;
	
	public const int  s_code_2_9_des = 84;
	
	public const int  s_enchant_success = 85;
	
	/// <summary>
	/// s_lucky_warrior (86) and s_arena_lucky_warror (98) are two different codes, as are
	/// s_champion (88) and the arena champion codes 96 and 97.
	/// </summary>
	public const int  s_lucky_warrior = 86;
	
	public const int  s_lucky_voter = 87;
	
	public const int  s_champion = 88;
	
	public const int  s_arena_reward = 89;
	
	/// <summary>
	/// Codes 90 to 101 belong to the arena group, ending with the vote reward title and
	/// description.
	/// </summary>
	public const int  s_warning_register_arena_1 = 90;

	public const int s_warning_register_arena_2 = 91;
	
	public const int s_warning_start_light_arena = 92;
	
	public const int s_warning_start_middle_arena = 93;

	public const int s_light_arena_win = 94;

	public const int s_middle_arena_win = 95;

	public const int s_light_arena_champion = 96;

	public const int s_middle_arena_champion = 97;

	public const int s_arena_lucky_warror = 98;

	public const int s_arena_lucky_voter = 99;

	public const int s_arena_vote_reward_title = 100;

	public const int s_arena_vote_reward_des = 101;

	public const int s_sn1tuoi_title = 102;

	public const int s_sn1tuoi_des = 103;

	/// <summary>
	/// Codes 104 to 107 are the coloa start and stop group.
	/// </summary>
	public const int s_ready_coloa = 104;

	public const int s_start_coloa = 105;

	public const int s_stop_coloa_att_win = 106;

	public const int s_stop_coloa_def_win = 107;

	/// <summary>
	/// Each _tile_ code pairs with the _des_ code just after it: att 108/109, att_top 110/111, def
	/// 112/113, def_top 114/115.
	/// </summary>
	public const int s_cl_reward_tile_att = 108;

	public const int s_cl_reward_des_att = 109;

	public const int s_cl_reward_tile_att_top = 110;

	public const int s_cl_reward_des_att_top = 111;

	public const int s_cl_reward_tile_def = 112;

	public const int s_cl_reward_des_def = 113;

	public const int s_cl_reward_tile_def_top = 114;

	public const int s_cl_reward_des_def_top = 115;

	public const int s_cl_dung_nhan_sam = 116;

	public const int s_cl_dung_co_vu = 117;

	public const int s_cl_dung_bao_ho = 118;

	public const int s_cl_buff_bao_ho = 119;

	public const int s_cl_bi_xa_tien = 120;

	public const int s_cl_dung_xa_tien = 121;

	/// <summary>
	/// s_cl_dung_bao_ho_2 (122) is distinct from s_cl_dung_bao_ho (118).
	/// </summary>
	public const int s_cl_dung_bao_ho_2 = 122;

	public const int s_coloa_des = 123;

	public const int s_event_dec_2017 = 124;

	public const int s_gcode_def = 125;

	public const int s_tet_flower = 126;

	public const int s_u23_vodich = 127;

	public const int s_taiwan_merge_title = 128;

	public const int s_taiwan_merge_des = 129;

	public const int s_code_30042018_title = 130;

	/// <summary>
	/// 131 is the highest code, so a new entry would take 132.
	/// </summary>
	public const int s_code_30042018_des = 131;
}
