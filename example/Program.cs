/*
 * Command-line sample: connects to args[0] as OpenAPI 3.0, runs DoCustom with args[1] as message
 * and args[2] as XML data, then prints the returned XmlData or the SoapException code.
 */
using System;
using DRADEVIO.OpenApiSDK.Inner.Base;
using DRADEVIO.OpenApiSDK.Inner.Impl;

namespace DRADEVIO.OpenApiSDK.Example
{
    public static class Program
    {
        // dotnet run --project example -- URL MESSAGE XMLDATA
        public static void Main(string[] args)
        {
            // Connect must come first, because SdkSoapBase reads CurrentRootObjHash in its
            // constructor.
            SdkSoapBase.connectionInfo.Connect(new object(), args[0], 3, 0);
            new SoapCustom();

            cOpenAPICustomMessageIPData ipData = new cOpenAPICustomMessageIPData();
            ipData.Message = args[1];
            ipData.XmlData = args[2];
            cOpenAPICustomMessageOPData opData = new cOpenAPICustomMessageOPData();
            try
            {
                SoapContainer.ExecCommand("3_0", "DoCustom", new object[] { ipData }, new object[] { opData });
                Console.WriteLine(opData.XmlData);
            }
            catch (SoapException e)
            {
                Console.WriteLine(e.Code);
            }
        }
    }
}
