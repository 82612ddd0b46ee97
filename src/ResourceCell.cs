/*
 * Reads a synced int array by position as a resource entry: slot 0 is the type, slot 1 the
 * quantity, and slot 2 a view-only flag where any positive value counts as true.
 */
using System;

public class ResourceCell : SyncArrayPrimive<int> {
    public const int _RESOURCE_TYPE = 0;
    public const int _QUANTITY = 1;
    public const int _VIEW_ONLY = 2;

    public int Type {
        get {
            return this[0];
        }
    }

    public int Quantity {
        get {
            return this[1];
        }
    }

    public bool ViewOnly {
        get {
            return this[2] > 0;
        }
    }
}
