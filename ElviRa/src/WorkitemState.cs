namespace ElviRa
{
    /// <summary>
    /// Defines the state enumeration for workitem asset types.
    /// </summary>
    public enum WorkitemState : byte
    {
        Active = 0x40,
        Inactive = 0x80,
        Template = 0xC8,
        Transition = 0xEA
    }
}
