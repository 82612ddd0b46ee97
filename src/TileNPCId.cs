/*
 * Integer codes 1 to 4 that tell kinds of tile NPC apart.
 */
using UnityEngine;

public class TileNPCId
{
	public const int Tile_Nomal_NPC = 1;
	public const int Tile_Boss_NPC = 2;
	public const int Tile_Small_Boss = 3;
	public const int Tile_Big_Boss = 4;

	public TileNPCId()
	{}

};
