/*
 * Holds a long total, a list of longs and a list of castle models.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipCaslteData
{
    public long IncTotal;
    public List<long> IncCastles;

    public List<CastleModel> Castles;
}
