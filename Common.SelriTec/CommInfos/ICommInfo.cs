namespace Common.SelriTec.CommInfos
{
    /// <summary>
    /// The address data a port reads and writes by; concrete infos belong to the port's owner.
    /// </summary>
    public interface ICommInfo
    {
    }
}
