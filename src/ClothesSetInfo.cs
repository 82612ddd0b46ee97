/*
 * Loads the clothes set table into the static mapInfo dictionary keyed by set id. ReadAll loops
 * over key/record pairs until the stream is exhausted. Read takes a length-prefixed UTF-8 name and
 * then eleven big-endian 32-bit integers in declaration order.
 */
using System.Collections.Generic;
using System.Text;

public class ClothesSetInfo{
	public int id;
	public string Name;
	public int Quality;
	public int Kind;
	public int KyNang;
	public int MuuLuoc;
	public int KhangMuuLuoc;
	public int ChienPhap;
	public int KhangChienPhap;
	public int NeTranh;
	public int ChinhXac;
	public int GiapChien;
	public int SinhLuc;

	public static Dictionary<int, ClothesSetInfo> mapInfo;
	
	public static string GetFilename(){
		return "ClothesSetInfo";
	}
	
	public static void ReadAll(WagBinaryReader data){
		// Each call replaces the table, and a repeated key keeps its last record.
		mapInfo = new Dictionary<int, ClothesSetInfo>();
		while (data.available () > 0) {
			int key = data.ReadInt32BE();
			mapInfo[key] = ClothesSetInfo.Read(key, data);
		}
	}
	
	/// <summary>
	/// After the name, each record is 44 bytes (11 × 4), so reordering these reads shifts every
	/// later field and record.
	/// </summary>
	public static ClothesSetInfo Read(int id, WagBinaryReader input) {
		ClothesSetInfo data = new ClothesSetInfo();
		data.id = id;
		
		data.Name = ReadString(input);
		data.Quality = input.ReadInt32BE();
		data.Kind = input.ReadInt32BE();
		data.KyNang = input.ReadInt32BE();
		data.MuuLuoc = input.ReadInt32BE();
		data.KhangMuuLuoc = input.ReadInt32BE();
		data.ChienPhap = input.ReadInt32BE();
		data.KhangChienPhap = input.ReadInt32BE();
		data.NeTranh = input.ReadInt32BE();
		data.ChinhXac = input.ReadInt32BE();
		data.GiapChien = input.ReadInt32BE();
		data.SinhLuc = input.ReadInt32BE();
		
		return data;
	}
	
	private static string ReadString(WagBinaryReader input) {
		// A zero or negative length returns an empty string without reading more bytes.
		int length = input.ReadInt16BE();
		if (length <= 0)
			return string.Empty;
		byte[] bytes = input.ReadBytes(length);
		return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}
	
}
