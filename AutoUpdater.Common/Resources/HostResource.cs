/*
 * Two base HTTP URLs kept as constants, one pointing to the local machine.
 */
namespace AutoUpdater.Common.Resources
{
    public static class HostResource
    {
        public const string LOCAL_HOST = "http://localhost:8080/";
        public const string HOST_NAME = "http://192.168.2.90:8080/";
    }
}
