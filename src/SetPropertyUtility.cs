/// <summary>
/// Property setter helper of the UI widgets.
/// </summary>
public static class SetPropertyUtility {
    /// <summary>
    /// Stores newValue and returns true when it differs from currentValue (both null counts as the
    /// same); otherwise leaves it and returns false.
    /// </summary>
    public static bool SetClass<T>(ref T currentValue, T newValue) where T : class {
        if((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue))) {
            return false;
        }
        currentValue = newValue;
        return true;
    }
}
