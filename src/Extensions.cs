using UnityEngine;
using System.Collections.Generic;
using Utility;

/// <summary>
/// Extension methods for the number formats, transforms, equipment lists and synced objects.
/// </summary>
public static class Extensions {
    public static string FormatNumber(this int num) {
        return StringHelper.FormatNumber(num);
    }

    public static string FormatNumber(this long num) {
        return StringHelper.FormatNumber(num);
    }

    public static string FormatNumberDecimal(this int num) {
        return StringHelper.FormatNumberDecimal(num);
    }

    public static string FormatNumberDecimal(this long num) {
        return StringHelper.FormatNumberDecimal(num);
    }

    public static RectTransform AsRectTransform(this Transform t) {
        return t as RectTransform;
    }

    /// <summary>
    /// Sorts by one of the DataHelper.EQUIP_FILTER_ATT_* attributes.
    /// </summary>
    public static void SortEquipmentsByAttribute(this List<Equipment> list, int attribute) {
        DataHelper.SortEquipmentsByAttribute(list, attribute);
    }

    public static T Clone<T>(this T source) where T : SyncObject, new() {
        return source.Clone<T>();
    }
}
