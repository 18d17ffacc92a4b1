namespace Common.SelriTec.Exceptions
{
    /// <summary>
    /// Error codes carried by SelriTecException; values come from their order, so new codes go at the
    /// end.
    /// </summary>
    public enum ParameterCode : uint
    {
        NoCommInfo,
        NoCommPort,
        NoStructEntryInfo,
        InvalidValue,
        ConvertFailed,
        GetValueFailed,
        SetValueFailed,
        GetOnlineValueFailed,
        SetOnlineValueFailed,
        GetProjectValueFailed,
        SetProjectValueFailed,
        ByteArrayLengthMismatch
    }
}
