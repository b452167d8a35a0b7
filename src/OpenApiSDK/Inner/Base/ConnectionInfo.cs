/*
 * Records the device URL and OpenAPI version for each root object, and remembers the most recently
 * connected root so that new SdkSoapBase objects bind to it.
 */
using System.Collections.Generic;

namespace DRADEVIO.OpenApiSDK.Inner.Base
{
    public class ConnectionInfo
    {
        // Per root object hash: the device URL and its OpenAPI version (0, 0 when unknown)
        private Dictionary<int, (string Url, int Major, int Minor)> m_Connections = new Dictionary<int, (string Url, int Major, int Minor)>();

        public int CurrentRootObjHash;

        public void Connect(object rootObj, string url, int major, int minor)
        {
            // The key is GetHashCode, so connecting the same object again replaces its entry and
            // makes it current again.
            this.CurrentRootObjHash = rootObj.GetHashCode();
            this.m_Connections[this.CurrentRootObjHash] = (url, major, minor);
        }

        public string GetUrl(int rootObjHash)
        {
            // Each getter throws KeyNotFoundException for a hash that was never connected.
            return this.m_Connections[rootObjHash].Url;
        }

        public int GetVersion_Major(int rootObjHash)
        {
            return this.m_Connections[rootObjHash].Major;
        }

        public int GetVersion_Minor(int rootObjHash)
        {
            return this.m_Connections[rootObjHash].Minor;
        }
    }
}
