using System.Collections.Generic;

namespace Common.SelriTec.DependencyResolvers
{
    /// <summary>
    /// The resolvers a parameter calls on each change of its values.
    /// </summary>
    public class DependencyResolverList : List<IDependencyResolver>
    {
    }
}
