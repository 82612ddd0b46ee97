/*
 * Request with command 100 keying six _UI_ values 0–5, from guild through coloa register.
 */
using UnityEngine;

public class ListenGuildRequest : Request
{
	public const int	_UI_GUILD = 0;
	public const int	_UI_LMC_MAP = 1;
	public const int	_UI_TDC = 2;
	public const int	_UI_ARENA = 3;
	public const int	_UI_COLOA = 4;
	public const int	_UI_COLOA_REGISTER = 5;
	
	public ListenGuildRequest (FBEncode en) : base(100, en) {}
}
