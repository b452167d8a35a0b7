/*
 * Plain field holders for a custom message, in the namespace that GetOuterStructNameSpace returns.
 */
namespace DRADEVIO.OpenApiSDK
{
    public class cOpenAPICustomMessageIPData
    {
        public string XmlData;
        public string Message;
    }

    public class cOpenAPICustomMessageOPData
    {
        public string XmlData;
    }
}
