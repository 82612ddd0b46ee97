/*
 * Loads research category entries into the static mapInfo dictionary: ReadAll reads an id, then
 * Read takes a length-prefixed UTF-8 name and a list of cell ints. Each ReadAll call replaces the
 * dictionary rather than adding to it.
 */
using System.Text;
using System.Collections.Generic;
public class ResearchTypeInfo
{
	public int id;
	public string Name;
	public int[] Cells;
	
	
	//Static
	public static Dictionary<int, ResearchTypeInfo>	mapInfo;
	
	public static string GetFilename(){
		return "ResearchTypeInfo";
	}
	
	public static void	ReadAll(WagBinaryReader data){
		mapInfo = new Dictionary<int, ResearchTypeInfo>();		
		while(data.available()>0){
			int _id = data.ReadInt32BE();
			mapInfo[_id] = Read(_id, data);
		}
	}
	
	public static ResearchTypeInfo Read(int id, WagBinaryReader input){
		
		ResearchTypeInfo _ResearchTypeInfo = new ResearchTypeInfo();
		_ResearchTypeInfo.id = id;
		
		_ResearchTypeInfo.Name = ReadString(input);
		// Cells is null when its count byte is zero; a count of 3 reads the next three Int32
		// values.
		_ResearchTypeInfo.Cells = ReadArrayInt(input);
		
		return _ResearchTypeInfo;
	}
	
	private static int[] ReadArrayInt(WagBinaryReader input){
		int _count = input.ReadByte();
		if(_count == 0){
			return null;
		}
		int[] _arr = new int[_count];
		for(int i = 0; i < _count; i++){
			_arr[i] = input.ReadInt32BE();
		}
		return _arr;
	}
	
	private static string ReadString(WagBinaryReader input){
        int _sz = input.ReadInt16BE();
        if(_sz <= 0){
            return string.Empty;
        }
        byte[] _bytes = input.ReadBytes(_sz);
        return Encoding.UTF8.GetString(_bytes, 0, _bytes.Length);
    }

}
