/*
 * Event signature for IParam.CommandExecuted, passing one parameter and a sequence of dependency
 * parameters.
 */
using Common.SelriTec.EventArgs;
using System.Collections.Generic;

namespace Common.SelriTec
{
    public delegate void CommandExecutedEvent(IParam param, IEnumerable<IParam> dependencyParams);
}
