/*
 * Gives each derived type T one lazily created, thread-safe shared instance, built through a
 * constructor that may be non-public.
 */
using System;

namespace AutoUpdater.Common.Model
{
    public abstract class SingletonBase<T>
        where T : SingletonBase<T>
    {
        static readonly Lazy<T> _instance = new Lazy<T>(() =>
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        });

        public static T This
            => _instance.Value;

        protected SingletonBase()
        {
        }
    }
}
