namespace ElviRa
{
    /// <summary>
    /// The values are explicit bytes; changing them changes anything stored as a number.
    /// </summary>
    public enum OpType : byte
    {
        Exists = 0,
        Equal  = 1,
        Less = 2,
        Greater = 3,
        Like = 4
    }
}
