/*
 * Adapts SyncModel's seven slot counts (bytes, ints, longs, floats, doubles, strings, objects) to
 * three argument layouts: positional, named with no float count, and a property-based one. The
 * property-based layout maps bool counts to bytes and other_count to doubles, and adds both object
 * counts, so 2 object properties and 3 objects give 5 object slots.
 */
using UnityEngine;

public class InstanceModel : SyncModel
{
    public InstanceModel(int sizeBytes, int sizeInts, int sizeLongs, int sizeFloats, int sizeDoubles, int sizeStrings, int sizeObjects) 
        : base(sizeBytes, sizeInts, sizeLongs, sizeFloats, sizeDoubles, sizeStrings, sizeObjects)
    {

    }

    // Named-argument forms of the constructor above (no caller names a float count).
    public InstanceModel(int cByteCount = 0, int cIntCount = 0, int cLongCount = 0, int cDoubleCount = 0, int cStrCount = 0, int cObjCount = 0)
        : base(cByteCount, cIntCount, cLongCount, 0, cDoubleCount, cStrCount, cObjCount)
    {

    }

    // The trailing float count keeps this signature apart from the positional constructor above.
    public InstanceModel(int object_property_count, int int_property_count, int long_property_count, int bool_property_count, int object_count, int str_count, int other_count, int float_property_count = 0)
        : base(bool_property_count, int_property_count, long_property_count, float_property_count, other_count, str_count, object_property_count + object_count)
    {

    }

    public virtual int Id { get; set; }
}
