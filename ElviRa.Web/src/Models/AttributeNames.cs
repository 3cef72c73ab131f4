namespace ElviRa.Web.Models {
    /// <summary>
    /// Names of the meta attributes the view models map by constant; each constant is the
    /// attribute name itself.
    /// </summary>
    public static class AttributeNames {
        public const string Author = "Author";
        public const string Category = "Category";
        public const string ClosedDate = "ClosedDate";
        public const string ContentType = "ContentType";
        public const string EndDate = "EndDate";
        public const string IsReadOnly = "IsReadOnly";
        public const string Name = "Name";
        public const string Room = "Room";
        public const string StartDate = "StartDate";
        public const string Title = "Title";
    }
}
