/*
 * Gives each converter type C one shared instance, created by Lazy on the first access to This.
 * Lazy's default mode is thread-safe.
 */
using System;

namespace Common.SelriTec.Converters
{
    public abstract class SingletonConverter<C, T, U> : Converter<T, U> where C : class, IConverter, new()
    {

        private static readonly Lazy<C> instance = new Lazy<C>(() => new C());
        public static C This => instance.Value;

        protected SingletonConverter()
        {
        }
    }
}
