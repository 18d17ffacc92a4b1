/*
 * Acquires a named mutex to allow only one running instance: the first caller gets the owned
 * mutex, and any later caller's process exits with code -1.
 */
using System.Threading;

namespace AutoUpdater.Common.Utilities
{
    public static class MutexUtility
    {
        public static Mutex CreateMutexInstance(string mutexName)
        {
            var mutex = new Mutex(true, mutexName, out var createdNew);

            if (createdNew)
            {
                return mutex;
            }
            else
            {
                System.Environment.Exit(-1);
                return null;
            }
        }
    }
}
