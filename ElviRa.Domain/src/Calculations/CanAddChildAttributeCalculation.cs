namespace ElviRa.Domain.Calculations {
    /// <summary>
    /// Name of the scope attribute that tells whether child scopes may be added.
    /// </summary>
    public static class CanAddChildAttributeCalculation {
        public const string CanAddChildAttributeName = "CanAddChild";
    }
}
