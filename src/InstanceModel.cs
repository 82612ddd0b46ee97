using UnityEngine;

public class InstanceModel : SyncModel
{
    public InstanceModel(int sizeBytes, int sizeInts, int sizeLongs, int sizeFloats, int sizeDoubles, int sizeStrings, int sizeObjects) 
        : base(sizeBytes, sizeInts, sizeLongs, sizeFloats, sizeDoubles, sizeStrings, sizeObjects)
    {

    }

    public virtual int Id { get; set; }
}
