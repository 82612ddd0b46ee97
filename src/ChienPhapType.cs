using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// There are two kinds only, 1 and 2.
/// </summary>
public class ChienPhapType
{
    // Chien Phap
    public const int Chien_Phap = 1;

    // Muu Luoc
    public const int Muu_Luoc = 2;
}
