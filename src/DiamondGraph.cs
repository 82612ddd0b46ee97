using UnityEngine;

/// <summary>
/// Diamond (radar) chart of a hero's four stats; each value is the filled fraction of its axis.
/// </summary>
public class DiamondGraph : MonoBehaviour
{
    public float ValueStr { get; private set; }
    public float ValueAgi { get; private set; }
    public float ValueInt { get; private set; }
    public float ValueSol { get; private set; }

    public void Setup(float valueStr, float valueAgi, float valueInt, float valueSol)
    {
        ValueStr = valueStr;
        ValueAgi = valueAgi;
        ValueInt = valueInt;
        ValueSol = valueSol;
    }
}
