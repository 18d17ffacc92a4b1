using System;

namespace Common.SelriTec.Exceptions
{
    /// <summary>
    /// Carries a ParameterCode; the message names the code and the args, e.g. "InvalidValue: Mode, 2".
    /// </summary>
    public class SelriTecException : Exception
    {
        public ParameterCode Code { get; }

        public SelriTecException(ParameterCode code, params object[] args)
            : this(null, code, args)
        {
        }

        public SelriTecException(Exception inner, ParameterCode code, params object[] args)
            : base($"{code}: {string.Join(", ", args)}", inner)
        {
            Code = code;
        }
    }
}
