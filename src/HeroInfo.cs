/*
 * Loads hero records from a big-endian binary stream into a static dictionary keyed by id, and
 * maps equipment parts onto ClothesType numbers. ReadAll reads a 4-byte key for each record and
 * hands the stream to Read, which decodes a length-prefixed UTF-8 name followed by 23 fixed-size
 * fields. The field reads must stay in the stream's order, because nothing in the data marks where
 * one field ends and the next begins.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class HeroInfo 
{
	/// <summary>
	/// Equipment parts, in ClothesType numbering.
	/// </summary>
	public enum EPart
	{
		/// <summary>
		/// Enum members need compile-time constant values, so each ClothesType value used here is a
		/// constant, and an EPart casts to and from the same int as its ClothesType counterpart.
		/// </summary>
		Helmet = ClothesType.HELMET,
		Clothes = ClothesType.ARMOR,
		Weapon = ClothesType.WEAPON,
		Separated = ClothesType.RIDING,
		Glove = ClothesType.GLOVES,
		Shoes = ClothesType.BOOTS,
	}

	public int id;
	public string Name;
	public int Rare;
	public int Kingdom;
	public int unique;
	public int Kind;
	public int Strength;
	public int Intelligence;
	public int Agility;
	public int Soldiers;
	public int Story;
	public int LienHop;
	public int LienKet;
	public int Loyal;
	public int Age;
	public float DevStr;
	public float DevIntel;
	public float DevAgi;
	public float DevSoldiers;
	public int Skill;
	public int ChienPhap;
	public int EffLienHop;
	public int EffLienHopValue;
	public int EffLienKet;
	public int EffLienKetValue;

    public static Dictionary<int, HeroInfo> mapInfo;

    public static string GetFilename()
    {
        return "HeroInfo";
    }

    public static void ReadAll(WagBinaryReader data)
    {
        mapInfo = new Dictionary<int, HeroInfo>();

        while (data.available() > 0)
        {
            int key = data.ReadInt32BE();
            mapInfo[key] = Read(key, data);
        }
    }

    public static HeroInfo Read(int id, WagBinaryReader input)
    {
        HeroInfo tbl = new HeroInfo();
        
        tbl.id = id;
        tbl.Name = ReadString(input);
        tbl.Rare = input.ReadInt32BE();
        tbl.Kingdom = input.ReadInt32BE();
        tbl.unique = input.ReadInt32BE();
        tbl.Kind = input.ReadInt32BE();
        tbl.Strength = input.ReadInt32BE();
        tbl.Intelligence = input.ReadInt32BE();
        tbl.Agility = input.ReadInt32BE();
        tbl.Soldiers = input.ReadInt32BE();
        tbl.Story = input.ReadInt32BE();
        tbl.LienHop = input.ReadInt32BE();
        tbl.LienKet = input.ReadInt32BE();
        tbl.Loyal = input.ReadInt32BE();
        tbl.Age = input.ReadInt32BE();
        // Fields after the name total 19 ints plus these 4 floats; at 4 bytes each that is 92
        // bytes, so a 6-byte name gives a record of 4 + 2 + 6 + 92 = 104 bytes.
        tbl.DevStr = input.ReadFloatBE();
        tbl.DevIntel = input.ReadFloatBE();
        tbl.DevAgi = input.ReadFloatBE();
        tbl.DevSoldiers = input.ReadFloatBE();
        tbl.Skill = input.ReadInt32BE();
        tbl.ChienPhap = input.ReadInt32BE();
        tbl.EffLienHop = input.ReadInt32BE();
        tbl.EffLienHopValue = input.ReadInt32BE();
        tbl.EffLienKet = input.ReadInt32BE();
        tbl.EffLienKetValue = input.ReadInt32BE();
        
        return tbl;
    }

    private static string ReadString(WagBinaryReader input)
    {
        int len = input.ReadInt16BE();
        if (len <= 0)
        {
            return String.Empty;
        }
        else
        {
            byte[] str = input.ReadBytes(len);
            return Encoding.UTF8.GetString(str, 0, str.Length);
        }        
    }
}
