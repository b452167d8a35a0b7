/*
 * Constants for the SDK's own version, major 3 and minor 0.
 */
namespace DRADEVIO.OpenApiSDK.util
{
    public static class SdkInfo
    {
        // The SDK is 3_0_0
        public const int Version_Major = 3;
        public const int Version_Minor = 0;
    }
}
