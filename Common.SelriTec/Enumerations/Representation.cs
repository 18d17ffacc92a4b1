namespace Common.SelriTec.Enumerations
{
    /// <summary>
    /// Control reprsenting data
    /// </summary>
    public enum Representation
    {
        /// <summary>
        /// Show Data as TextBox. <para/>
        /// The ValueConverter is displayed as text.
        /// </summary>
        TextBox,

        /// <summary>
        /// Show Data as ComboBox. <para/>
        /// </summary>
        ComboBox,

        /// <summary>
        /// Show Data as Ip Address. <para/>
        /// *Requirement* <para/>
        /// The ValueConverter's return value type is a string. The string format is ip.0.0.0 <para/>
        /// The RawValue has to be byte[]
        /// </summary>
        IpAddress,

        /// <summary>
        /// Show Data as TextBox. <para/>
        /// The RawValue is displayed as a byte sequence delimited by a space
        /// </summary>
        ByteArray,

        /// <summary>
        /// Show Data as TimePicker <para/>
        /// *Requirement* <para/>
        /// The ValueConverter's return value type has to be DateTime. <para/>
        /// The RawValue has to be byte[]
        /// </summary>
        RTC,

        /// <summary>
        /// Show Data as FontFace
        /// </summary>
        FontSelector,

        /// <summary>
        /// Show Data as Command
        /// </summary>
        Command
    }
}
