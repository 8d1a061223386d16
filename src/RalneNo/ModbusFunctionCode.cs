namespace RalneNo
{
    /// <summary>
    /// Modbus function byte: read holding registers and write multiple registers.
    /// </summary>
    public enum ModbusFunctionCode
    {
        Read = 3,
        Write = 16
    }
}
