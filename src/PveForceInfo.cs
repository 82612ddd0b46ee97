/*
 * Loads a table of PveForceInfo records from a big-endian binary stream into a static dictionary
 * keyed by record id, next to a class of 400 integer id constants. ReadAll is the entry point. It
 * replaces mapInfo, then repeatedly reads a 32-bit id and passes the reader to Read. Read consumes
 * one record's fields in a fixed order through the private ReadString and ReadArrayInt helpers.
 * All reading goes through one shared WagBinaryReader, so each helper must consume exactly its
 * field's bytes or every later record is misaligned. mapInfo is the only shared state, and it
 * stays null until ReadAll runs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds 400 int constants in five prefix groups (dbl, kt, dct, ns, ld), each named
/// X_camp_force_A_B with A from 1 to 16 and B from 1 to 5. Values run from 1 to 400 with no gaps or
/// repeats, so a value equals the group index times 80, plus (A - 1) times 5, plus B, where the
/// group index is 0 for dbl through 4 for ld. For example, kt_camp_force_3_2 is 80 + 10 + 2 = 92.
/// </summary>
public class PveForceId
{
    /// <summary>
    /// The first group covers 1 to 80, five values per A index, closing with dbl_camp_force_16_5 at
    /// 80.
    /// </summary>
    public const int dbl_camp_force_1_1 = 1;
    public const int dbl_camp_force_1_2 = 2;
    public const int dbl_camp_force_1_3 = 3;
    public const int dbl_camp_force_1_4 = 4;
    public const int dbl_camp_force_1_5 = 5;
    public const int dbl_camp_force_2_1 = 6;
    public const int dbl_camp_force_2_2 = 7;
    public const int dbl_camp_force_2_3 = 8;
    public const int dbl_camp_force_2_4 = 9;
    public const int dbl_camp_force_2_5 = 10;
    public const int dbl_camp_force_3_1 = 11;
    public const int dbl_camp_force_3_2 = 12;
    public const int dbl_camp_force_3_3 = 13;
    public const int dbl_camp_force_3_4 = 14;
    public const int dbl_camp_force_3_5 = 15;
    public const int dbl_camp_force_4_1 = 16;
    public const int dbl_camp_force_4_2 = 17;
    public const int dbl_camp_force_4_3 = 18;
    public const int dbl_camp_force_4_4 = 19;
    public const int dbl_camp_force_4_5 = 20;
    public const int dbl_camp_force_5_1 = 21;
    public const int dbl_camp_force_5_2 = 22;
    public const int dbl_camp_force_5_3 = 23;
    public const int dbl_camp_force_5_4 = 24;
    public const int dbl_camp_force_5_5 = 25;
    public const int dbl_camp_force_6_1 = 26;
    public const int dbl_camp_force_6_2 = 27;
    public const int dbl_camp_force_6_3 = 28;
    public const int dbl_camp_force_6_4 = 29;
    public const int dbl_camp_force_6_5 = 30;
    public const int dbl_camp_force_7_1 = 31;
    public const int dbl_camp_force_7_2 = 32;
    public const int dbl_camp_force_7_3 = 33;
    public const int dbl_camp_force_7_4 = 34;
    public const int dbl_camp_force_7_5 = 35;
    public const int dbl_camp_force_8_1 = 36;
    public const int dbl_camp_force_8_2 = 37;
    public const int dbl_camp_force_8_3 = 38;
    public const int dbl_camp_force_8_4 = 39;
    public const int dbl_camp_force_8_5 = 40;
    public const int dbl_camp_force_9_1 = 41;
    public const int dbl_camp_force_9_2 = 42;
    public const int dbl_camp_force_9_3 = 43;
    public const int dbl_camp_force_9_4 = 44;
    public const int dbl_camp_force_9_5 = 45;
    public const int dbl_camp_force_10_1 = 46;
    public const int dbl_camp_force_10_2 = 47;
    public const int dbl_camp_force_10_3 = 48;
    public const int dbl_camp_force_10_4 = 49;
    public const int dbl_camp_force_10_5 = 50;
    public const int dbl_camp_force_11_1 = 51;
    public const int dbl_camp_force_11_2 = 52;
    public const int dbl_camp_force_11_3 = 53;
    public const int dbl_camp_force_11_4 = 54;
    public const int dbl_camp_force_11_5 = 55;
    public const int dbl_camp_force_12_1 = 56;
    public const int dbl_camp_force_12_2 = 57;
    public const int dbl_camp_force_12_3 = 58;
    public const int dbl_camp_force_12_4 = 59;
    public const int dbl_camp_force_12_5 = 60;
    public const int dbl_camp_force_13_1 = 61;
    public const int dbl_camp_force_13_2 = 62;
    public const int dbl_camp_force_13_3 = 63;
    public const int dbl_camp_force_13_4 = 64;
    public const int dbl_camp_force_13_5 = 65;
    public const int dbl_camp_force_14_1 = 66;
    public const int dbl_camp_force_14_2 = 67;
    public const int dbl_camp_force_14_3 = 68;
    public const int dbl_camp_force_14_4 = 69;
    public const int dbl_camp_force_14_5 = 70;
    public const int dbl_camp_force_15_1 = 71;
    public const int dbl_camp_force_15_2 = 72;
    public const int dbl_camp_force_15_3 = 73;
    public const int dbl_camp_force_15_4 = 74;
    public const int dbl_camp_force_15_5 = 75;
    public const int dbl_camp_force_16_1 = 76;
    public const int dbl_camp_force_16_2 = 77;
    public const int dbl_camp_force_16_3 = 78;
    public const int dbl_camp_force_16_4 = 79;
    public const int dbl_camp_force_16_5 = 80;
    /// <summary>
    /// The second group covers 81 to 160 and starts right after the last dbl value, so no value is
    /// shared between groups.
    /// </summary>
    public const int kt_camp_force_1_1 = 81;
    public const int kt_camp_force_1_2 = 82;
    public const int kt_camp_force_1_3 = 83;
    public const int kt_camp_force_1_4 = 84;
    public const int kt_camp_force_1_5 = 85;
    public const int kt_camp_force_2_1 = 86;
    public const int kt_camp_force_2_2 = 87;
    public const int kt_camp_force_2_3 = 88;
    public const int kt_camp_force_2_4 = 89;
    public const int kt_camp_force_2_5 = 90;
    public const int kt_camp_force_3_1 = 91;
    public const int kt_camp_force_3_2 = 92;
    public const int kt_camp_force_3_3 = 93;
    public const int kt_camp_force_3_4 = 94;
    public const int kt_camp_force_3_5 = 95;
    public const int kt_camp_force_4_1 = 96;
    public const int kt_camp_force_4_2 = 97;
    public const int kt_camp_force_4_3 = 98;
    public const int kt_camp_force_4_4 = 99;
    public const int kt_camp_force_4_5 = 100;
    public const int kt_camp_force_5_1 = 101;
    public const int kt_camp_force_5_2 = 102;
    public const int kt_camp_force_5_3 = 103;
    public const int kt_camp_force_5_4 = 104;
    public const int kt_camp_force_5_5 = 105;
    public const int kt_camp_force_6_1 = 106;
    public const int kt_camp_force_6_2 = 107;
    public const int kt_camp_force_6_3 = 108;
    public const int kt_camp_force_6_4 = 109;
    public const int kt_camp_force_6_5 = 110;
    public const int kt_camp_force_7_1 = 111;
    public const int kt_camp_force_7_2 = 112;
    public const int kt_camp_force_7_3 = 113;
    public const int kt_camp_force_7_4 = 114;
    public const int kt_camp_force_7_5 = 115;
    public const int kt_camp_force_8_1 = 116;
    public const int kt_camp_force_8_2 = 117;
    public const int kt_camp_force_8_3 = 118;
    public const int kt_camp_force_8_4 = 119;
    public const int kt_camp_force_8_5 = 120;
    public const int kt_camp_force_9_1 = 121;
    public const int kt_camp_force_9_2 = 122;
    public const int kt_camp_force_9_3 = 123;
    public const int kt_camp_force_9_4 = 124;
    public const int kt_camp_force_9_5 = 125;
    public const int kt_camp_force_10_1 = 126;
    public const int kt_camp_force_10_2 = 127;
    public const int kt_camp_force_10_3 = 128;
    public const int kt_camp_force_10_4 = 129;
    public const int kt_camp_force_10_5 = 130;
    public const int kt_camp_force_11_1 = 131;
    public const int kt_camp_force_11_2 = 132;
    public const int kt_camp_force_11_3 = 133;
    public const int kt_camp_force_11_4 = 134;
    public const int kt_camp_force_11_5 = 135;
    public const int kt_camp_force_12_1 = 136;
    public const int kt_camp_force_12_2 = 137;
    public const int kt_camp_force_12_3 = 138;
    public const int kt_camp_force_12_4 = 139;
    public const int kt_camp_force_12_5 = 140;
    public const int kt_camp_force_13_1 = 141;
    public const int kt_camp_force_13_2 = 142;
    public const int kt_camp_force_13_3 = 143;
    public const int kt_camp_force_13_4 = 144;
    public const int kt_camp_force_13_5 = 145;
    public const int kt_camp_force_14_1 = 146;
    public const int kt_camp_force_14_2 = 147;
    public const int kt_camp_force_14_3 = 148;
    public const int kt_camp_force_14_4 = 149;
    public const int kt_camp_force_14_5 = 150;
    public const int kt_camp_force_15_1 = 151;
    public const int kt_camp_force_15_2 = 152;
    public const int kt_camp_force_15_3 = 153;
    public const int kt_camp_force_15_4 = 154;
    public const int kt_camp_force_15_5 = 155;
    public const int kt_camp_force_16_1 = 156;
    public const int kt_camp_force_16_2 = 157;
    public const int kt_camp_force_16_3 = 158;
    public const int kt_camp_force_16_4 = 159;
    public const int kt_camp_force_16_5 = 160;
    /// <summary>
    /// The third group covers 161 to 240, for example dct_camp_force_1_1 is 160 + 0 + 1.
    /// </summary>
    public const int dct_camp_force_1_1 = 161;
    public const int dct_camp_force_1_2 = 162;
    public const int dct_camp_force_1_3 = 163;
    public const int dct_camp_force_1_4 = 164;
    public const int dct_camp_force_1_5 = 165;
    public const int dct_camp_force_2_1 = 166;
    public const int dct_camp_force_2_2 = 167;
    public const int dct_camp_force_2_3 = 168;
    public const int dct_camp_force_2_4 = 169;
    public const int dct_camp_force_2_5 = 170;
    public const int dct_camp_force_3_1 = 171;
    public const int dct_camp_force_3_2 = 172;
    public const int dct_camp_force_3_3 = 173;
    public const int dct_camp_force_3_4 = 174;
    public const int dct_camp_force_3_5 = 175;
    public const int dct_camp_force_4_1 = 176;
    public const int dct_camp_force_4_2 = 177;
    public const int dct_camp_force_4_3 = 178;
    public const int dct_camp_force_4_4 = 179;
    public const int dct_camp_force_4_5 = 180;
    public const int dct_camp_force_5_1 = 181;
    public const int dct_camp_force_5_2 = 182;
    public const int dct_camp_force_5_3 = 183;
    public const int dct_camp_force_5_4 = 184;
    public const int dct_camp_force_5_5 = 185;
    public const int dct_camp_force_6_1 = 186;
    public const int dct_camp_force_6_2 = 187;
    public const int dct_camp_force_6_3 = 188;
    public const int dct_camp_force_6_4 = 189;
    public const int dct_camp_force_6_5 = 190;
    public const int dct_camp_force_7_1 = 191;
    public const int dct_camp_force_7_2 = 192;
    public const int dct_camp_force_7_3 = 193;
    public const int dct_camp_force_7_4 = 194;
    public const int dct_camp_force_7_5 = 195;
    public const int dct_camp_force_8_1 = 196;
    public const int dct_camp_force_8_2 = 197;
    public const int dct_camp_force_8_3 = 198;
    public const int dct_camp_force_8_4 = 199;
    public const int dct_camp_force_8_5 = 200;
    public const int dct_camp_force_9_1 = 201;
    public const int dct_camp_force_9_2 = 202;
    public const int dct_camp_force_9_3 = 203;
    public const int dct_camp_force_9_4 = 204;
    public const int dct_camp_force_9_5 = 205;
    public const int dct_camp_force_10_1 = 206;
    public const int dct_camp_force_10_2 = 207;
    public const int dct_camp_force_10_3 = 208;
    public const int dct_camp_force_10_4 = 209;
    public const int dct_camp_force_10_5 = 210;
    public const int dct_camp_force_11_1 = 211;
    public const int dct_camp_force_11_2 = 212;
    public const int dct_camp_force_11_3 = 213;
    public const int dct_camp_force_11_4 = 214;
    public const int dct_camp_force_11_5 = 215;
    public const int dct_camp_force_12_1 = 216;
    public const int dct_camp_force_12_2 = 217;
    public const int dct_camp_force_12_3 = 218;
    public const int dct_camp_force_12_4 = 219;
    public const int dct_camp_force_12_5 = 220;
    public const int dct_camp_force_13_1 = 221;
    public const int dct_camp_force_13_2 = 222;
    public const int dct_camp_force_13_3 = 223;
    public const int dct_camp_force_13_4 = 224;
    public const int dct_camp_force_13_5 = 225;
    public const int dct_camp_force_14_1 = 226;
    public const int dct_camp_force_14_2 = 227;
    public const int dct_camp_force_14_3 = 228;
    public const int dct_camp_force_14_4 = 229;
    public const int dct_camp_force_14_5 = 230;
    public const int dct_camp_force_15_1 = 231;
    public const int dct_camp_force_15_2 = 232;
    public const int dct_camp_force_15_3 = 233;
    public const int dct_camp_force_15_4 = 234;
    public const int dct_camp_force_15_5 = 235;
    public const int dct_camp_force_16_1 = 236;
    public const int dct_camp_force_16_2 = 237;
    public const int dct_camp_force_16_3 = 238;
    public const int dct_camp_force_16_4 = 239;
    public const int dct_camp_force_16_5 = 240;
    /// <summary>
    /// The fourth group covers 241 to 320.
    /// </summary>
    public const int ns_camp_force_1_1 = 241;
    public const int ns_camp_force_1_2 = 242;
    public const int ns_camp_force_1_3 = 243;
    public const int ns_camp_force_1_4 = 244;
    public const int ns_camp_force_1_5 = 245;
    public const int ns_camp_force_2_1 = 246;
    public const int ns_camp_force_2_2 = 247;
    public const int ns_camp_force_2_3 = 248;
    public const int ns_camp_force_2_4 = 249;
    public const int ns_camp_force_2_5 = 250;
    public const int ns_camp_force_3_1 = 251;
    public const int ns_camp_force_3_2 = 252;
    public const int ns_camp_force_3_3 = 253;
    public const int ns_camp_force_3_4 = 254;
    public const int ns_camp_force_3_5 = 255;
    public const int ns_camp_force_4_1 = 256;
    public const int ns_camp_force_4_2 = 257;
    public const int ns_camp_force_4_3 = 258;
    public const int ns_camp_force_4_4 = 259;
    public const int ns_camp_force_4_5 = 260;
    public const int ns_camp_force_5_1 = 261;
    public const int ns_camp_force_5_2 = 262;
    public const int ns_camp_force_5_3 = 263;
    public const int ns_camp_force_5_4 = 264;
    public const int ns_camp_force_5_5 = 265;
    public const int ns_camp_force_6_1 = 266;
    public const int ns_camp_force_6_2 = 267;
    public const int ns_camp_force_6_3 = 268;
    public const int ns_camp_force_6_4 = 269;
    public const int ns_camp_force_6_5 = 270;
    public const int ns_camp_force_7_1 = 271;
    public const int ns_camp_force_7_2 = 272;
    public const int ns_camp_force_7_3 = 273;
    public const int ns_camp_force_7_4 = 274;
    public const int ns_camp_force_7_5 = 275;
    public const int ns_camp_force_8_1 = 276;
    public const int ns_camp_force_8_2 = 277;
    public const int ns_camp_force_8_3 = 278;
    public const int ns_camp_force_8_4 = 279;
    public const int ns_camp_force_8_5 = 280;
    public const int ns_camp_force_9_1 = 281;
    public const int ns_camp_force_9_2 = 282;
    public const int ns_camp_force_9_3 = 283;
    public const int ns_camp_force_9_4 = 284;
    public const int ns_camp_force_9_5 = 285;
    public const int ns_camp_force_10_1 = 286;
    public const int ns_camp_force_10_2 = 287;
    public const int ns_camp_force_10_3 = 288;
    public const int ns_camp_force_10_4 = 289;
    public const int ns_camp_force_10_5 = 290;
    public const int ns_camp_force_11_1 = 291;
    public const int ns_camp_force_11_2 = 292;
    public const int ns_camp_force_11_3 = 293;
    public const int ns_camp_force_11_4 = 294;
    public const int ns_camp_force_11_5 = 295;
    public const int ns_camp_force_12_1 = 296;
    public const int ns_camp_force_12_2 = 297;
    public const int ns_camp_force_12_3 = 298;
    public const int ns_camp_force_12_4 = 299;
    public const int ns_camp_force_12_5 = 300;
    public const int ns_camp_force_13_1 = 301;
    public const int ns_camp_force_13_2 = 302;
    public const int ns_camp_force_13_3 = 303;
    public const int ns_camp_force_13_4 = 304;
    public const int ns_camp_force_13_5 = 305;
    public const int ns_camp_force_14_1 = 306;
    public const int ns_camp_force_14_2 = 307;
    public const int ns_camp_force_14_3 = 308;
    public const int ns_camp_force_14_4 = 309;
    public const int ns_camp_force_14_5 = 310;
    public const int ns_camp_force_15_1 = 311;
    public const int ns_camp_force_15_2 = 312;
    public const int ns_camp_force_15_3 = 313;
    public const int ns_camp_force_15_4 = 314;
    public const int ns_camp_force_15_5 = 315;
    public const int ns_camp_force_16_1 = 316;
    public const int ns_camp_force_16_2 = 317;
    public const int ns_camp_force_16_3 = 318;
    public const int ns_camp_force_16_4 = 319;
    public const int ns_camp_force_16_5 = 320;
    /// <summary>
    /// The fifth group covers 321 to 400, for example ld_camp_force_16_5 is 320 + 75 + 5 = 400.
    /// </summary>
    public const int ld_camp_force_1_1 = 321;
    public const int ld_camp_force_1_2 = 322;
    public const int ld_camp_force_1_3 = 323;
    public const int ld_camp_force_1_4 = 324;
    public const int ld_camp_force_1_5 = 325;
    public const int ld_camp_force_2_1 = 326;
    public const int ld_camp_force_2_2 = 327;
    public const int ld_camp_force_2_3 = 328;
    public const int ld_camp_force_2_4 = 329;
    public const int ld_camp_force_2_5 = 330;
    public const int ld_camp_force_3_1 = 331;
    public const int ld_camp_force_3_2 = 332;
    public const int ld_camp_force_3_3 = 333;
    public const int ld_camp_force_3_4 = 334;
    public const int ld_camp_force_3_5 = 335;
    public const int ld_camp_force_4_1 = 336;
    public const int ld_camp_force_4_2 = 337;
    public const int ld_camp_force_4_3 = 338;
    public const int ld_camp_force_4_4 = 339;
    public const int ld_camp_force_4_5 = 340;
    public const int ld_camp_force_5_1 = 341;
    public const int ld_camp_force_5_2 = 342;
    public const int ld_camp_force_5_3 = 343;
    public const int ld_camp_force_5_4 = 344;
    public const int ld_camp_force_5_5 = 345;
    public const int ld_camp_force_6_1 = 346;
    public const int ld_camp_force_6_2 = 347;
    public const int ld_camp_force_6_3 = 348;
    public const int ld_camp_force_6_4 = 349;
    public const int ld_camp_force_6_5 = 350;
    public const int ld_camp_force_7_1 = 351;
    public const int ld_camp_force_7_2 = 352;
    public const int ld_camp_force_7_3 = 353;
    public const int ld_camp_force_7_4 = 354;
    public const int ld_camp_force_7_5 = 355;
    public const int ld_camp_force_8_1 = 356;
    public const int ld_camp_force_8_2 = 357;
    public const int ld_camp_force_8_3 = 358;
    public const int ld_camp_force_8_4 = 359;
    public const int ld_camp_force_8_5 = 360;
    public const int ld_camp_force_9_1 = 361;
    public const int ld_camp_force_9_2 = 362;
    public const int ld_camp_force_9_3 = 363;
    public const int ld_camp_force_9_4 = 364;
    public const int ld_camp_force_9_5 = 365;
    public const int ld_camp_force_10_1 = 366;
    public const int ld_camp_force_10_2 = 367;
    public const int ld_camp_force_10_3 = 368;
    public const int ld_camp_force_10_4 = 369;
    public const int ld_camp_force_10_5 = 370;
    public const int ld_camp_force_11_1 = 371;
    public const int ld_camp_force_11_2 = 372;
    public const int ld_camp_force_11_3 = 373;
    public const int ld_camp_force_11_4 = 374;
    public const int ld_camp_force_11_5 = 375;
    public const int ld_camp_force_12_1 = 376;
    public const int ld_camp_force_12_2 = 377;
    public const int ld_camp_force_12_3 = 378;
    public const int ld_camp_force_12_4 = 379;
    public const int ld_camp_force_12_5 = 380;
    public const int ld_camp_force_13_1 = 381;
    public const int ld_camp_force_13_2 = 382;
    public const int ld_camp_force_13_3 = 383;
    public const int ld_camp_force_13_4 = 384;
    public const int ld_camp_force_13_5 = 385;
    public const int ld_camp_force_14_1 = 386;
    public const int ld_camp_force_14_2 = 387;
    public const int ld_camp_force_14_3 = 388;
    public const int ld_camp_force_14_4 = 389;
    public const int ld_camp_force_14_5 = 390;
    public const int ld_camp_force_15_1 = 391;
    public const int ld_camp_force_15_2 = 392;
    public const int ld_camp_force_15_3 = 393;
    public const int ld_camp_force_15_4 = 394;
    public const int ld_camp_force_15_5 = 395;
    public const int ld_camp_force_16_1 = 396;
    public const int ld_camp_force_16_2 = 397;
    public const int ld_camp_force_16_3 = 398;
    public const int ld_camp_force_16_4 = 399;
    /// <summary>
    /// This is the highest value. Inserting a sixth B index or a seventeenth A index inside a group
    /// would break the arithmetic mapping above, while appending new values after 400 keeps it
    /// intact.
    /// </summary>
    public const int ld_camp_force_16_5 = 400;
}

/// <summary>
/// Holds one record from the PveForceInfo data, together with the static loader that fills mapInfo
/// with every record found in the stream.
/// </summary>
public class PveForceInfo
{
    /// <summary>
    /// This is the key under which ReadAll stores the record. It is read before the record body and
    /// passed into Read, so it is not part of the body layout.
    /// </summary>
    public int id;
    /// <summary>
    /// Decoded from a UTF-8 string with a 16-bit length prefix. It is String.Empty, never null,
    /// when the stored length is zero or less.
    /// </summary>
    public string Name;
    /// <summary>
    /// Read as a big-endian 32-bit integer directly after Name.
    /// </summary>
    public int Map;
    /// <summary>
    /// Null rather than an empty array when the stored count byte is zero, so callers must check
    /// for null before indexing or reading Length.
    /// </summary>
    public int[] Troops;

    /// <summary>
    /// Null until ReadAll first runs. Each ReadAll call assigns a new dictionary, so records from
    /// an earlier call are dropped rather than merged, and any reference held to the old dictionary
    /// keeps the old data.
    /// </summary>
    public static Dictionary<int, PveForceInfo> mapInfo;

    /// <summary>
    /// Returns the fixed string "PveForceInfo", the same as the class name; nothing in this class
    /// calls it.
    /// </summary>
    public static String GetFilename()
    {
        return "PveForceInfo";
    }

    /// <summary>
    /// Reads records until the reader reports no bytes available. The stream is a plain sequence of
    /// id-plus-record entries with no header or record count. An empty stream therefore leaves
    /// mapInfo as an empty dictionary rather than null.
    /// </summary>
    public static void ReadAll(WagBinaryReader data)
    {
        // The dictionary is assigned before the loop. If reading throws partway, mapInfo already
        // points at the new dictionary holding only the records read so far.
        mapInfo = new Dictionary<int, PveForceInfo>();
        // Availability is checked only between records. The loop cannot tell a cleanly finished
        // stream from one that ends inside a record.
        while (data.available() > 0)
        {
            // The id is read here, before Read, so Read gets it as a parameter and begins at the
            // Name field.
            int id = data.ReadInt32BE();
            // Indexer assignment means a repeated id overwrites the earlier record instead of
            // throwing, so the last occurrence in the stream wins.
            mapInfo[id] = Read(id, data);
        }
    }
    /// <summary>
    /// Consumes exactly one record body from input: Name, then Map, then Troops. This order matches
    /// the byte layout and must not be rearranged. Otherwise every following field, and every later
    /// record in ReadAll, would be read from the wrong offset.
    /// </summary>
    public static PveForceInfo Read(int id, WagBinaryReader input)
    {
        PveForceInfo o = new PveForceInfo();
        o.id = id;
        o.Name = ReadString(input);
        o.Map = input.ReadInt32BE();
        o.Troops = ReadArrayInt(input);
        return o;
    }
    /// <summary>
    /// Reads an array made of a single count byte followed by that many big-endian 32-bit integers.
    /// For a count of 3, the method consumes 1 + 3 × 4 = 13 bytes.
    /// </summary>
    private static int[] ReadArrayInt(WagBinaryReader input)
    {
        // The count comes from ReadByte, so the format can only store arrays whose length fits in
        // one byte.
        int len = input.ReadByte();
        // A zero count consumes only the count byte and returns null, not an empty array.
        if (len == 0)
            return null;
        int[] o = new int[len];
        for (int i = 0; i < len; i++)
        {
            o[i] = input.ReadInt32BE();
        }
        return o;
    }
    /// <summary>
    /// Reads a string made of a big-endian 16-bit byte count followed by that many UTF-8 bytes. The
    /// count is in bytes, not characters, so a 3-byte payload can decode to fewer than 3
    /// characters.
    /// </summary>
    private static String ReadString(WagBinaryReader input)
    {
        int so = input.ReadInt16BE();
        // A zero or negative count reads no payload and yields String.Empty, so the next field
        // starts right after the two length bytes.
        if (so <= 0)
            return String.Empty;
        byte[] buffer = input.ReadBytes(so);
        // Decodes buffer.Length bytes rather than so, so the decode covers exactly the bytes that
        // ReadBytes returned.
        return System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
    }
}
