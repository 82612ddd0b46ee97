/// <summary>
/// Defines 568 integer constants whose values run from 1 through 568, with no gap and no repeat, in
/// the order they are declared. Most share a prefix and carry a trailing index, and they are
/// grouped in blocks of fifteen, fourteen, twelve or ten entries, plus runs of single entries.
/// Because each is const, its value is copied into every site that uses it at compile time.
/// Renumbering one therefore reaches only code rebuilt against the change. Inserting a constant
/// mid-list means shifting every later value to keep all 568 unique.
/// </summary>
public class QuestId
{
    /// <summary>
    /// Q_TPhu_n equals n for n from 1 to 14. Numbering starts at 1, so the value 0 matches no
    /// constant in this class.
    /// </summary>
    public const int Q_TPhu_1 = 1;
    public const int Q_TPhu_2 = 2;
    public const int Q_TPhu_3 = 3;
    public const int Q_TPhu_4 = 4;
    public const int Q_TPhu_5 = 5;
    public const int Q_TPhu_6 = 6;
    public const int Q_TPhu_7 = 7;
    public const int Q_TPhu_8 = 8;
    public const int Q_TPhu_9 = 9;
    public const int Q_TPhu_10 = 10;
    public const int Q_TPhu_11 = 11;
    public const int Q_TPhu_12 = 12;
    public const int Q_TPhu_13 = 13;
    public const int Q_TPhu_14 = 14;
    /// <summary>
    /// Q_Ruong_n equals 14 + n and runs from 15 to 28. For example, Q_Ruong_5 is 14 + 5 = 19.
    /// </summary>
    public const int Q_Ruong_1 = 15;
    public const int Q_Ruong_2 = 16;
    public const int Q_Ruong_3 = 17;
    public const int Q_Ruong_4 = 18;
    public const int Q_Ruong_5 = 19;
    public const int Q_Ruong_6 = 20;
    public const int Q_Ruong_7 = 21;
    public const int Q_Ruong_8 = 22;
    public const int Q_Ruong_9 = 23;
    public const int Q_Ruong_10 = 24;
    public const int Q_Ruong_11 = 25;
    public const int Q_Ruong_12 = 26;
    public const int Q_Ruong_13 = 27;
    public const int Q_Ruong_14 = 28;
    /// <summary>
    /// Q_Xuong_n equals 28 + n over 29 to 42, so Q_Xuong_14 = 42 closes the third block of
    /// fourteen.
    /// </summary>
    public const int Q_Xuong_1 = 29;
    public const int Q_Xuong_2 = 30;
    public const int Q_Xuong_3 = 31;
    public const int Q_Xuong_4 = 32;
    public const int Q_Xuong_5 = 33;
    public const int Q_Xuong_6 = 34;
    public const int Q_Xuong_7 = 35;
    public const int Q_Xuong_8 = 36;
    public const int Q_Xuong_9 = 37;
    public const int Q_Xuong_10 = 38;
    public const int Q_Xuong_11 = 39;
    public const int Q_Xuong_12 = 40;
    public const int Q_Xuong_13 = 41;
    public const int Q_Xuong_14 = 42;
    /// <summary>
    /// The first fourteen prefixes each hold exactly 14 entries, and block k starts at 14 × (k − 1)
    /// + 1. Q_NDan is block 4, so it starts at 14 × 3 + 1 = 43 and Q_NDan_n equals 42 + n.
    /// </summary>
    public const int Q_NDan_1 = 43;
    public const int Q_NDan_2 = 44;
    public const int Q_NDan_3 = 45;
    public const int Q_NDan_4 = 46;
    public const int Q_NDan_5 = 47;
    public const int Q_NDan_6 = 48;
    public const int Q_NDan_7 = 49;
    public const int Q_NDan_8 = 50;
    public const int Q_NDan_9 = 51;
    public const int Q_NDan_10 = 52;
    public const int Q_NDan_11 = 53;
    public const int Q_NDan_12 = 54;
    public const int Q_NDan_13 = 55;
    public const int Q_NDan_14 = 56;
    /// <summary>
    /// Q_TTruong is block 5: it starts at 14 × 4 + 1 = 57, so Q_TTruong_n equals 56 + n, ending at
    /// 70.
    /// </summary>
    public const int Q_TTruong_1 = 57;
    public const int Q_TTruong_2 = 58;
    public const int Q_TTruong_3 = 59;
    public const int Q_TTruong_4 = 60;
    public const int Q_TTruong_5 = 61;
    public const int Q_TTruong_6 = 62;
    public const int Q_TTruong_7 = 63;
    public const int Q_TTruong_8 = 64;
    public const int Q_TTruong_9 = 65;
    public const int Q_TTruong_10 = 66;
    public const int Q_TTruong_11 = 67;
    public const int Q_TTruong_12 = 68;
    public const int Q_TTruong_13 = 69;
    public const int Q_TTruong_14 = 70;
    /// <summary>
    /// Q_DTrai_n equals 70 + n over 71 to 84. For example, Q_DTrai_7 is 77.
    /// </summary>
    public const int Q_DTrai_1 = 71;
    public const int Q_DTrai_2 = 72;
    public const int Q_DTrai_3 = 73;
    public const int Q_DTrai_4 = 74;
    public const int Q_DTrai_5 = 75;
    public const int Q_DTrai_6 = 76;
    public const int Q_DTrai_7 = 77;
    public const int Q_DTrai_8 = 78;
    public const int Q_DTrai_9 = 79;
    public const int Q_DTrai_10 = 80;
    public const int Q_DTrai_11 = 81;
    public const int Q_DTrai_12 = 82;
    public const int Q_DTrai_13 = 83;
    public const int Q_DTrai_14 = 84;
    /// <summary>
    /// Q_VNCuu_n equals 84 + n, running from 85 to 98 as block 7.
    /// </summary>
    public const int Q_VNCuu_1 = 85;
    public const int Q_VNCuu_2 = 86;
    public const int Q_VNCuu_3 = 87;
    public const int Q_VNCuu_4 = 88;
    public const int Q_VNCuu_5 = 89;
    public const int Q_VNCuu_6 = 90;
    public const int Q_VNCuu_7 = 91;
    public const int Q_VNCuu_8 = 92;
    public const int Q_VNCuu_9 = 93;
    public const int Q_VNCuu_10 = 94;
    public const int Q_VNCuu_11 = 95;
    public const int Q_VNCuu_12 = 96;
    public const int Q_VNCuu_13 = 97;
    public const int Q_VNCuu_14 = 98;
    /// <summary>
    /// Q_Kho_n equals 98 + n over 99 to 112. For example, Q_Kho_2 is 100, the first three-digit
    /// value.
    /// </summary>
    public const int Q_Kho_1 = 99;
    public const int Q_Kho_2 = 100;
    public const int Q_Kho_3 = 101;
    public const int Q_Kho_4 = 102;
    public const int Q_Kho_5 = 103;
    public const int Q_Kho_6 = 104;
    public const int Q_Kho_7 = 105;
    public const int Q_Kho_8 = 106;
    public const int Q_Kho_9 = 107;
    public const int Q_Kho_10 = 108;
    public const int Q_Kho_11 = 109;
    public const int Q_Kho_12 = 110;
    public const int Q_Kho_13 = 111;
    public const int Q_Kho_14 = 112;
    /// <summary>
    /// Q_KMVien_n equals 112 + n, covering 113 to 126 as block 9.
    /// </summary>
    public const int Q_KMVien_1 = 113;
    public const int Q_KMVien_2 = 114;
    public const int Q_KMVien_3 = 115;
    public const int Q_KMVien_4 = 116;
    public const int Q_KMVien_5 = 117;
    public const int Q_KMVien_6 = 118;
    public const int Q_KMVien_7 = 119;
    public const int Q_KMVien_8 = 120;
    public const int Q_KMVien_9 = 121;
    public const int Q_KMVien_10 = 122;
    public const int Q_KMVien_11 = 123;
    public const int Q_KMVien_12 = 124;
    public const int Q_KMVien_13 = 125;
    public const int Q_KMVien_14 = 126;
    /// <summary>
    /// Q_RThuan_n equals 126 + n, covering 127 to 140 as block 10.
    /// </summary>
    public const int Q_RThuan_1 = 127;
    public const int Q_RThuan_2 = 128;
    public const int Q_RThuan_3 = 129;
    public const int Q_RThuan_4 = 130;
    public const int Q_RThuan_5 = 131;
    public const int Q_RThuan_6 = 132;
    public const int Q_RThuan_7 = 133;
    public const int Q_RThuan_8 = 134;
    public const int Q_RThuan_9 = 135;
    public const int Q_RThuan_10 = 136;
    public const int Q_RThuan_11 = 137;
    public const int Q_RThuan_12 = 138;
    public const int Q_RThuan_13 = 139;
    public const int Q_RThuan_14 = 140;
    /// <summary>
    /// Q_XCNo_n equals 140 + n, covering 141 to 154 as block 11.
    /// </summary>
    public const int Q_XCNo_1 = 141;
    public const int Q_XCNo_2 = 142;
    public const int Q_XCNo_3 = 143;
    public const int Q_XCNo_4 = 144;
    public const int Q_XCNo_5 = 145;
    public const int Q_XCNo_6 = 146;
    public const int Q_XCNo_7 = 147;
    public const int Q_XCNo_8 = 148;
    public const int Q_XCNo_9 = 149;
    public const int Q_XCNo_10 = 150;
    public const int Q_XCNo_11 = 151;
    public const int Q_XCNo_12 = 152;
    public const int Q_XCNo_13 = 153;
    public const int Q_XCNo_14 = 154;
    /// <summary>
    /// Q_TVoi_n equals 154 + n, covering 155 to 168 as block 12.
    /// </summary>
    public const int Q_TVoi_1 = 155;
    public const int Q_TVoi_2 = 156;
    public const int Q_TVoi_3 = 157;
    public const int Q_TVoi_4 = 158;
    public const int Q_TVoi_5 = 159;
    public const int Q_TVoi_6 = 160;
    public const int Q_TVoi_7 = 161;
    public const int Q_TVoi_8 = 162;
    public const int Q_TVoi_9 = 163;
    public const int Q_TVoi_10 = 164;
    public const int Q_TVoi_11 = 165;
    public const int Q_TVoi_12 = 166;
    public const int Q_TVoi_13 = 167;
    public const int Q_TVoi_14 = 168;
    /// <summary>
    /// Q_CNgua_n equals 168 + n, covering 169 to 182 as block 13.
    /// </summary>
    public const int Q_CNgua_1 = 169;
    public const int Q_CNgua_2 = 170;
    public const int Q_CNgua_3 = 171;
    public const int Q_CNgua_4 = 172;
    public const int Q_CNgua_5 = 173;
    public const int Q_CNgua_6 = 174;
    public const int Q_CNgua_7 = 175;
    public const int Q_CNgua_8 = 176;
    public const int Q_CNgua_9 = 177;
    public const int Q_CNgua_10 = 178;
    public const int Q_CNgua_11 = 179;
    public const int Q_CNgua_12 = 180;
    public const int Q_CNgua_13 = 181;
    public const int Q_CNgua_14 = 182;
    /// <summary>
    /// Q_DThuyen_n equals 182 + n over 183 to 196. It is block 14, the last of the fourteen-entry
    /// run, and it ends at 14 × 14 = 196.
    /// </summary>
    public const int Q_DThuyen_1 = 183;
    public const int Q_DThuyen_2 = 184;
    public const int Q_DThuyen_3 = 185;
    public const int Q_DThuyen_4 = 186;
    public const int Q_DThuyen_5 = 187;
    public const int Q_DThuyen_6 = 188;
    public const int Q_DThuyen_7 = 189;
    public const int Q_DThuyen_8 = 190;
    public const int Q_DThuyen_9 = 191;
    public const int Q_DThuyen_10 = 192;
    public const int Q_DThuyen_11 = 193;
    public const int Q_DThuyen_12 = 194;
    public const int Q_DThuyen_13 = 195;
    public const int Q_DThuyen_14 = 196;
    /// <summary>
    /// Q_BSi holds fifteen entries, 196 + n for n from 1 to 15, ending at 211. After this, the
    /// fourteen-per-block formula no longer gives correct values.
    /// </summary>
    public const int Q_BSi_1 = 197;
    public const int Q_BSi_2 = 198;
    public const int Q_BSi_3 = 199;
    public const int Q_BSi_4 = 200;
    public const int Q_BSi_5 = 201;
    public const int Q_BSi_6 = 202;
    public const int Q_BSi_7 = 203;
    public const int Q_BSi_8 = 204;
    public const int Q_BSi_9 = 205;
    public const int Q_BSi_10 = 206;
    public const int Q_BSi_11 = 207;
    public const int Q_BSi_12 = 208;
    public const int Q_BSi_13 = 209;
    public const int Q_BSi_14 = 210;
    public const int Q_BSi_15 = 211;
    /// <summary>
    /// Six single-entry constants, each with suffix _1, take 212 through 217 in declaration order.
    /// </summary>
    public const int Q_NCap_1 = 212;
    public const int Q_TSao_1 = 213;
    public const int Q_TPChat_1 = 214;
    public const int Q_KNgoc_1 = 215;
    public const int Q_DChe_1 = 216;
    public const int Q_MKMVien_1 = 217;
    /// <summary>
    /// Q_Trai_n for n from 2 to 6 equals 216 + n, giving 218 to 222. No Q_Trai_1 is declared, so
    /// this index does not start at 1.
    /// </summary>
    public const int Q_Trai_2 = 218;
    public const int Q_Trai_3 = 219;
    public const int Q_Trai_4 = 220;
    public const int Q_Trai_5 = 221;
    public const int Q_Trai_6 = 222;
    /// <summary>
    /// Q_VTuong_n equals 222 + n, five entries from 223 to 227.
    /// </summary>
    public const int Q_VTuong_1 = 223;
    public const int Q_VTuong_2 = 224;
    public const int Q_VTuong_3 = 225;
    public const int Q_VTuong_4 = 226;
    public const int Q_VTuong_5 = 227;
    /// <summary>
    /// Q_TTuong_n equals 227 + n, five entries from 228 to 232.
    /// </summary>
    public const int Q_TTuong_1 = 228;
    public const int Q_TTuong_2 = 229;
    public const int Q_TTuong_3 = 230;
    public const int Q_TTuong_4 = 231;
    public const int Q_TTuong_5 = 232;
    /// <summary>
    /// Q_VDanh holds fourteen entries, 232 + n, from 233 to 246.
    /// </summary>
    public const int Q_VDanh_1 = 233;
    public const int Q_VDanh_2 = 234;
    public const int Q_VDanh_3 = 235;
    public const int Q_VDanh_4 = 236;
    public const int Q_VDanh_5 = 237;
    public const int Q_VDanh_6 = 238;
    public const int Q_VDanh_7 = 239;
    public const int Q_VDanh_8 = 240;
    public const int Q_VDanh_9 = 241;
    public const int Q_VDanh_10 = 242;
    public const int Q_VDanh_11 = 243;
    public const int Q_VDanh_12 = 244;
    public const int Q_VDanh_13 = 245;
    public const int Q_VDanh_14 = 246;
    /// <summary>
    /// Q_CChiem holds fifteen entries, 246 + n, from 247 to 261. For example, Q_CChiem_15 is 261.
    /// </summary>
    public const int Q_CChiem_1 = 247;
    public const int Q_CChiem_2 = 248;
    public const int Q_CChiem_3 = 249;
    public const int Q_CChiem_4 = 250;
    public const int Q_CChiem_5 = 251;
    public const int Q_CChiem_6 = 252;
    public const int Q_CChiem_7 = 253;
    public const int Q_CChiem_8 = 254;
    public const int Q_CChiem_9 = 255;
    public const int Q_CChiem_10 = 256;
    public const int Q_CChiem_11 = 257;
    public const int Q_CChiem_12 = 258;
    public const int Q_CChiem_13 = 259;
    public const int Q_CChiem_14 = 260;
    public const int Q_CChiem_15 = 261;
    /// <summary>
    /// Q_DLoan holds six entries, 261 + n, from 262 to 267.
    /// </summary>
    public const int Q_DLoan_1 = 262;
    public const int Q_DLoan_2 = 263;
    public const int Q_DLoan_3 = 264;
    public const int Q_DLoan_4 = 265;
    public const int Q_DLoan_5 = 266;
    public const int Q_DLoan_6 = 267;
    /// <summary>
    /// Five prefixes beginning with Q_CM follow, each with twelve entries, and block k starts at
    /// 268 + 12 × (k − 1). Q_CMThuan is block 1, so Q_CMThuan_n equals 267 + n, up to 279.
    /// </summary>
    public const int Q_CMThuan_1 = 268;
    public const int Q_CMThuan_2 = 269;
    public const int Q_CMThuan_3 = 270;
    public const int Q_CMThuan_4 = 271;
    public const int Q_CMThuan_5 = 272;
    public const int Q_CMThuan_6 = 273;
    public const int Q_CMThuan_7 = 274;
    public const int Q_CMThuan_8 = 275;
    public const int Q_CMThuan_9 = 276;
    public const int Q_CMThuan_10 = 277;
    public const int Q_CMThuan_11 = 278;
    public const int Q_CMThuan_12 = 279;
    /// <summary>
    /// Q_CMKi is the second twelve-entry block: 268 + 12 = 280, so Q_CMKi_n equals 279 + n, up to
    /// 291.
    /// </summary>
    public const int Q_CMKi_1 = 280;
    public const int Q_CMKi_2 = 281;
    public const int Q_CMKi_3 = 282;
    public const int Q_CMKi_4 = 283;
    public const int Q_CMKi_5 = 284;
    public const int Q_CMKi_6 = 285;
    public const int Q_CMKi_7 = 286;
    public const int Q_CMKi_8 = 287;
    public const int Q_CMKi_9 = 288;
    public const int Q_CMKi_10 = 289;
    public const int Q_CMKi_11 = 290;
    public const int Q_CMKi_12 = 291;
    /// <summary>
    /// Q_CMCung starts at 268 + 24 = 292, so Q_CMCung_n equals 291 + n, up to 303.
    /// </summary>
    public const int Q_CMCung_1 = 292;
    public const int Q_CMCung_2 = 293;
    public const int Q_CMCung_3 = 294;
    public const int Q_CMCung_4 = 295;
    public const int Q_CMCung_5 = 296;
    public const int Q_CMCung_6 = 297;
    public const int Q_CMCung_7 = 298;
    public const int Q_CMCung_8 = 299;
    public const int Q_CMCung_9 = 300;
    public const int Q_CMCung_10 = 301;
    public const int Q_CMCung_11 = 302;
    public const int Q_CMCung_12 = 303;
    /// <summary>
    /// Q_CMTuong starts at 268 + 36 = 304, so Q_CMTuong_n equals 303 + n, up to 315.
    /// </summary>
    public const int Q_CMTuong_1 = 304;
    public const int Q_CMTuong_2 = 305;
    public const int Q_CMTuong_3 = 306;
    public const int Q_CMTuong_4 = 307;
    public const int Q_CMTuong_5 = 308;
    public const int Q_CMTuong_6 = 309;
    public const int Q_CMTuong_7 = 310;
    public const int Q_CMTuong_8 = 311;
    public const int Q_CMTuong_9 = 312;
    public const int Q_CMTuong_10 = 313;
    public const int Q_CMTuong_11 = 314;
    public const int Q_CMTuong_12 = 315;
    /// <summary>
    /// Q_CMThuy starts at 268 + 48 = 316 and ends at 327, closing the twelve-entry run.
    /// </summary>
    public const int Q_CMThuy_1 = 316;
    public const int Q_CMThuy_2 = 317;
    public const int Q_CMThuy_3 = 318;
    public const int Q_CMThuy_4 = 319;
    public const int Q_CMThuy_5 = 320;
    public const int Q_CMThuy_6 = 321;
    public const int Q_CMThuy_7 = 322;
    public const int Q_CMThuy_8 = 323;
    public const int Q_CMThuy_9 = 324;
    public const int Q_CMThuy_10 = 325;
    public const int Q_CMThuy_11 = 326;
    public const int Q_CMThuy_12 = 327;
    /// <summary>
    /// From here through Q_PhuHao, sixteen prefixes each hold ten entries, and block k starts at
    /// 328 + 10 × (k − 1). Q_CLPVang_n equals 327 + n, from 328 to 337.
    /// </summary>
    public const int Q_CLPVang_1 = 328;
    public const int Q_CLPVang_2 = 329;
    public const int Q_CLPVang_3 = 330;
    public const int Q_CLPVang_4 = 331;
    public const int Q_CLPVang_5 = 332;
    public const int Q_CLPVang_6 = 333;
    public const int Q_CLPVang_7 = 334;
    public const int Q_CLPVang_8 = 335;
    public const int Q_CLPVang_9 = 336;
    public const int Q_CLPVang_10 = 337;
    /// <summary>
    /// Q_CLPLuong_n equals 337 + n, from 338 to 347, as ten-entry block 2.
    /// </summary>
    public const int Q_CLPLuong_1 = 338;
    public const int Q_CLPLuong_2 = 339;
    public const int Q_CLPLuong_3 = 340;
    public const int Q_CLPLuong_4 = 341;
    public const int Q_CLPLuong_5 = 342;
    public const int Q_CLPLuong_6 = 343;
    public const int Q_CLPLuong_7 = 344;
    public const int Q_CLPLuong_8 = 345;
    public const int Q_CLPLuong_9 = 346;
    public const int Q_CLPLuong_10 = 347;
    /// <summary>
    /// Q_CLPCung_n equals 347 + n, from 348 to 357, as ten-entry block 3.
    /// </summary>
    public const int Q_CLPCung_1 = 348;
    public const int Q_CLPCung_2 = 349;
    public const int Q_CLPCung_3 = 350;
    public const int Q_CLPCung_4 = 351;
    public const int Q_CLPCung_5 = 352;
    public const int Q_CLPCung_6 = 353;
    public const int Q_CLPCung_7 = 354;
    public const int Q_CLPCung_8 = 355;
    public const int Q_CLPCung_9 = 356;
    public const int Q_CLPCung_10 = 357;
    /// <summary>
    /// Q_CLPThuan_n equals 357 + n, from 358 to 367, as ten-entry block 4.
    /// </summary>
    public const int Q_CLPThuan_1 = 358;
    public const int Q_CLPThuan_2 = 359;
    public const int Q_CLPThuan_3 = 360;
    public const int Q_CLPThuan_4 = 361;
    public const int Q_CLPThuan_5 = 362;
    public const int Q_CLPThuan_6 = 363;
    public const int Q_CLPThuan_7 = 364;
    public const int Q_CLPThuan_8 = 365;
    public const int Q_CLPThuan_9 = 366;
    public const int Q_CLPThuan_10 = 367;
    /// <summary>
    /// Q_CLPNgua_n equals 367 + n, from 368 to 377, as ten-entry block 5.
    /// </summary>
    public const int Q_CLPNgua_1 = 368;
    public const int Q_CLPNgua_2 = 369;
    public const int Q_CLPNgua_3 = 370;
    public const int Q_CLPNgua_4 = 371;
    public const int Q_CLPNgua_5 = 372;
    public const int Q_CLPNgua_6 = 373;
    public const int Q_CLPNgua_7 = 374;
    public const int Q_CLPNgua_8 = 375;
    public const int Q_CLPNgua_9 = 376;
    public const int Q_CLPNgua_10 = 377;
    /// <summary>
    /// Q_CLPVoi_n equals 377 + n, from 378 to 387, as ten-entry block 6.
    /// </summary>
    public const int Q_CLPVoi_1 = 378;
    public const int Q_CLPVoi_2 = 379;
    public const int Q_CLPVoi_3 = 380;
    public const int Q_CLPVoi_4 = 381;
    public const int Q_CLPVoi_5 = 382;
    public const int Q_CLPVoi_6 = 383;
    public const int Q_CLPVoi_7 = 384;
    public const int Q_CLPVoi_8 = 385;
    public const int Q_CLPVoi_9 = 386;
    public const int Q_CLPVoi_10 = 387;
    /// <summary>
    /// Q_CLPThuyen is ten-entry block 7: 328 + 60 = 388, running to 397. It is the last prefix
    /// beginning with Q_CLP.
    /// </summary>
    public const int Q_CLPThuyen_1 = 388;
    public const int Q_CLPThuyen_2 = 389;
    public const int Q_CLPThuyen_3 = 390;
    public const int Q_CLPThuyen_4 = 391;
    public const int Q_CLPThuyen_5 = 392;
    public const int Q_CLPThuyen_6 = 393;
    public const int Q_CLPThuyen_7 = 394;
    public const int Q_CLPThuyen_8 = 395;
    public const int Q_CLPThuyen_9 = 396;
    public const int Q_CLPThuyen_10 = 397;
    /// <summary>
    /// Q_CPTLoi_n equals 397 + n, from 398 to 407, as ten-entry block 8.
    /// </summary>
    public const int Q_CPTLoi_1 = 398;
    public const int Q_CPTLoi_2 = 399;
    public const int Q_CPTLoi_3 = 400;
    public const int Q_CPTLoi_4 = 401;
    public const int Q_CPTLoi_5 = 402;
    public const int Q_CPTLoi_6 = 403;
    public const int Q_CPTLoi_7 = 404;
    public const int Q_CPTLoi_8 = 405;
    public const int Q_CPTLoi_9 = 406;
    public const int Q_CPTLoi_10 = 407;
    /// <summary>
    /// Q_PTTLoi_n equals 407 + n, from 408 to 417, as ten-entry block 9.
    /// </summary>
    public const int Q_PTTLoi_1 = 408;
    public const int Q_PTTLoi_2 = 409;
    public const int Q_PTTLoi_3 = 410;
    public const int Q_PTTLoi_4 = 411;
    public const int Q_PTTLoi_5 = 412;
    public const int Q_PTTLoi_6 = 413;
    public const int Q_PTTLoi_7 = 414;
    public const int Q_PTTLoi_8 = 415;
    public const int Q_PTTLoi_9 = 416;
    public const int Q_PTTLoi_10 = 417;
    /// <summary>
    /// Q_STDQuy_n equals 417 + n, from 418 to 427, as ten-entry block 10.
    /// </summary>
    public const int Q_STDQuy_1 = 418;
    public const int Q_STDQuy_2 = 419;
    public const int Q_STDQuy_3 = 420;
    public const int Q_STDQuy_4 = 421;
    public const int Q_STDQuy_5 = 422;
    public const int Q_STDQuy_6 = 423;
    public const int Q_STDQuy_7 = 424;
    public const int Q_STDQuy_8 = 425;
    public const int Q_STDQuy_9 = 426;
    public const int Q_STDQuy_10 = 427;
    /// <summary>
    /// Q_CTCTac_n equals 427 + n, from 428 to 437, as ten-entry block 11.
    /// </summary>
    public const int Q_CTCTac_1 = 428;
    public const int Q_CTCTac_2 = 429;
    public const int Q_CTCTac_3 = 430;
    public const int Q_CTCTac_4 = 431;
    public const int Q_CTCTac_5 = 432;
    public const int Q_CTCTac_6 = 433;
    public const int Q_CTCTac_7 = 434;
    public const int Q_CTCTac_8 = 435;
    public const int Q_CTCTac_9 = 436;
    public const int Q_CTCTac_10 = 437;
    /// <summary>
    /// Q_TTCong_n equals 437 + n, from 438 to 447, as ten-entry block 12.
    /// </summary>
    public const int Q_TTCong_1 = 438;
    public const int Q_TTCong_2 = 439;
    public const int Q_TTCong_3 = 440;
    public const int Q_TTCong_4 = 441;
    public const int Q_TTCong_5 = 442;
    public const int Q_TTCong_6 = 443;
    public const int Q_TTCong_7 = 444;
    public const int Q_TTCong_8 = 445;
    public const int Q_TTCong_9 = 446;
    public const int Q_TTCong_10 = 447;
    /// <summary>
    /// Q_TBHHao_n equals 447 + n, from 448 to 457, as ten-entry block 13.
    /// </summary>
    public const int Q_TBHHao_1 = 448;
    public const int Q_TBHHao_2 = 449;
    public const int Q_TBHHao_3 = 450;
    public const int Q_TBHHao_4 = 451;
    public const int Q_TBHHao_5 = 452;
    public const int Q_TBHHao_6 = 453;
    public const int Q_TBHHao_7 = 454;
    public const int Q_TBHHao_8 = 455;
    public const int Q_TBHHao_9 = 456;
    public const int Q_TBHHao_10 = 457;
    /// <summary>
    /// Q_TRPHo_n equals 457 + n, from 458 to 467, as ten-entry block 14.
    /// </summary>
    public const int Q_TRPHo_1 = 458;
    public const int Q_TRPHo_2 = 459;
    public const int Q_TRPHo_3 = 460;
    public const int Q_TRPHo_4 = 461;
    public const int Q_TRPHo_5 = 462;
    public const int Q_TRPHo_6 = 463;
    public const int Q_TRPHo_7 = 464;
    public const int Q_TRPHo_8 = 465;
    public const int Q_TRPHo_9 = 466;
    public const int Q_TRPHo_10 = 467;
    /// <summary>
    /// Q_LBuon_n equals 467 + n, from 468 to 477, as ten-entry block 15.
    /// </summary>
    public const int Q_LBuon_1 = 468;
    public const int Q_LBuon_2 = 469;
    public const int Q_LBuon_3 = 470;
    public const int Q_LBuon_4 = 471;
    public const int Q_LBuon_5 = 472;
    public const int Q_LBuon_6 = 473;
    public const int Q_LBuon_7 = 474;
    public const int Q_LBuon_8 = 475;
    public const int Q_LBuon_9 = 476;
    public const int Q_LBuon_10 = 477;
    /// <summary>
    /// Q_PhuHao is the sixteenth ten-entry block: 328 + 10 × 15 = 478, running to 487.
    /// </summary>
    public const int Q_PhuHao_1 = 478;
    public const int Q_PhuHao_2 = 479;
    public const int Q_PhuHao_3 = 480;
    public const int Q_PhuHao_4 = 481;
    public const int Q_PhuHao_5 = 482;
    public const int Q_PhuHao_6 = 483;
    public const int Q_PhuHao_7 = 484;
    public const int Q_PhuHao_8 = 485;
    public const int Q_PhuHao_9 = 486;
    public const int Q_PhuHao_10 = 487;
    /// <summary>
    /// Ten constants with the Q_Daily_ prefix and suffix _1 take 488 through 497 in order. One more
    /// Q_Daily_ constant sits apart at 548, so a check for values 488 to 497 does not cover every
    /// Q_Daily_ name.
    /// </summary>
    public const int Q_Daily_MoBinh_1 = 488;
    public const int Q_Daily_LuyenBinh_1 = 489;
    public const int Q_Daily_ChinhPhat_1 = 490;
    public const int Q_Daily_LevelUp_Item_1 = 491;
    public const int Q_Daily_Place_Gem_1 = 492;
    public const int Q_Daily_Research_1 = 493;
    public const int Q_Daily_Upgrade_Building_1 = 494;
    public const int Q_Daily_Managing_Land_1 = 495;
    public const int Q_Daily_Fill_Pop_1 = 496;
    public const int Q_Daily_Assign_Title_1 = 497;
    /// <summary>
    /// Twenty single-entry constants, each with suffix _1, take 498 through 517 in declaration
    /// order.
    /// </summary>
    public const int Q_Giai_Oan_1 = 498;
    public const int Q_Tieu_Phi_1 = 499;
    public const int Q_Ho_Tong_1 = 500;
    public const int Q_Cuu_Te_1 = 501;
    public const int Q_Hoa_Giai_1 = 502;
    public const int Q_Tham_Quan_1 = 503;
    public const int Q_Thuy_Loi_1 = 504;
    public const int Q_Dap_De_1 = 505;
    public const int Q_Dap_Lua_Rung_1 = 506;
    public const int Q_Bat_Cuop_1 = 507;
    public const int Q_Bat_Gian_Te_1 = 508;
    public const int Q_Ren_Vu_Khi_1 = 509;
    public const int Q_Tru_Luong_1 = 510;
    public const int Q_Uy_Lao_1 = 511;
    public const int Q_Sua_Thuyen_1 = 512;
    public const int Q_Tu_Bo_Doanh_Trai_1 = 513;
    public const int Q_San_Ho_1 = 514;
    public const int Q_Thu_Thap_Tin_Tuc_1 = 515;
    public const int Q_Bao_Vat_1 = 516;
    public const int Q_Xay_Chua_1 = 517;
    /// <summary>
    /// From 518 to 547, entries with the same prefix are interleaved with other names. Within such
    /// a prefix, the trailing index cannot be turned into a value by one fixed offset.
    /// </summary>
    public const int Q_Start_Research_1 = 518;
    public const int Q_Occupy_Castle_1 = 519;
    public const int Q_Upgrade_HQ_of_Castle_1 = 520;
    /// <summary>
    /// Q_Fill_Pop_1 to _3 take 521 to 523. Indices 4, 5 and 6 fall at 526, 528 and 530, each with a
    /// Q_Modify_Land entry in between.
    /// </summary>
    public const int Q_Fill_Pop_1 = 521;
    public const int Q_Fill_Pop_2 = 522;
    public const int Q_Fill_Pop_3 = 523;
    public const int Q_Gain_Popularity_1 = 524;
    /// <summary>
    /// Q_Modify_Land_1, _2 and _3 take 525, 527 and 529, alternating with the later Q_Fill_Pop
    /// entries.
    /// </summary>
    public const int Q_Modify_Land_1 = 525;
    public const int Q_Fill_Pop_4 = 526;
    public const int Q_Modify_Land_2 = 527;
    public const int Q_Fill_Pop_5 = 528;
    public const int Q_Modify_Land_3 = 529;
    public const int Q_Fill_Pop_6 = 530;
    /// <summary>
    /// Q_Finished_Research_1 to _6 fall at 531, 534, 537, 540, 542 and 544. The gaps are 3, 3, 3, 2
    /// and 2, so each value must be read from its own line.
    /// </summary>
    public const int Q_Finished_Research_1 = 531;
    public const int Q_Equip_Warlord_1 = 532;
    public const int Q_Upgrade_Equip_of_Warlord_1 = 533;
    public const int Q_Finished_Research_2 = 534;
    public const int Q_Mo_Binh_1 = 535;
    public const int Q_Luyen_Binh_1 = 536;
    public const int Q_Finished_Research_3 = 537;
    public const int Q_Inc_Hero_Loyal_1 = 538;
    /// <summary>
    /// Q_Level_Up_1 is 539 and Q_Level_Up_2 is 547, eight apart.
    /// </summary>
    public const int Q_Level_Up_1 = 539;
    public const int Q_Finished_Research_4 = 540;
    public const int Q_Bo_phong_1 = 541;
    public const int Q_Finished_Research_5 = 542;
    public const int Q_Assign_Hero_Title_1 = 543;
    public const int Q_Finished_Research_6 = 544;
    public const int Q_Scout_1 = 545;
    public const int Q_Pvp_1 = 546;
    public const int Q_Level_Up_2 = 547;
    /// <summary>
    /// Q_Daily_Patrol_1 is 548. It shares the Q_Daily_ prefix but lies outside the 488 to 497 range
    /// of the other Q_Daily_ constants.
    /// </summary>
    public const int Q_Daily_Patrol_1 = 548;
    /// <summary>
    /// The last twenty constants, each with suffix _1, take 549 through 568 in declaration order.
    /// </summary>
    public const int Q_Chuyen_Vang_1 = 549;
    public const int Q_Chuyen_Luong_1 = 550;
    public const int Q_Dao_Binh_1 = 551;
    public const int Q_Phan_Tuong_1 = 552;
    public const int Q_Giang_Hoa_1 = 553;
    public const int Q_Tro_Luong_1 = 554;
    public const int Q_Loan_Dan_1 = 555;
    public const int Q_Tiec_Ruu_1 = 556;
    public const int Q_Di_Su_1 = 557;
    public const int Q_Huan_Luyen_1 = 558;
    public const int Q_Tang_Qua_1 = 559;
    public const int Q_Hoi_Nghi_1 = 560;
    public const int Q_Quy_An_1 = 561;
    public const int Q_Tham_Thinh_1 = 562;
    public const int Q_Noi_Giang_1 = 563;
    public const int Q_Minh_Chu_1 = 564;
    public const int Q_Muon_Quan_Trang_1 = 565;
    public const int Q_Phong_Phu_1 = 566;
    public const int Q_Di_San_1 = 567;
    /// <summary>
    /// At 568, this is the highest value in the class, so a new constant given 569 keeps every
    /// value unique.
    /// </summary>
    public const int Q_Giao_Thuong_1 = 568;
};
