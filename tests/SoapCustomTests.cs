/*
 * xUnit tests that call SoapContainer.ExecCommand: a round trip over HTTP to DeviceStandIn, the
 * version key a command object registers under, and the error codes for bad input. The registry
 * and connection are static, so registrations from one test stay visible to the others.
 */
using System.Net;
using System.Net.Sockets;
using DRADEVIO.OpenApiSDK.Inner.Base;
using DRADEVIO.OpenApiSDK.Inner.Impl;
using DRADEVIO.OpenApiSDK.Stubs;
using Xunit;

namespace DRADEVIO.OpenApiSDK.Tests
{
    public class SoapCustomTests
    {
        private static void Exec(string version, string message, string xmlData, cOpenAPICustomMessageOPData opData)
        {
            cOpenAPICustomMessageIPData ipData = new cOpenAPICustomMessageIPData();
            ipData.Message = message;
            ipData.XmlData = xmlData;
            SoapContainer.ExecCommand(version, "DoCustom", new object[] { ipData }, new object[] { opData });
        }

        [Fact]
        public void DoCustomRoundTripThroughDevice()
        {
            // Binding to port 0 picks a free port; stopping the probe frees it for HttpListener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            DeviceStandIn.Serve(url);
            // Connect precedes new SoapCustom() so that the object binds to this URL with version
            // 3.2.
            SdkSoapBase.connectionInfo.Connect(new object(), url, 3, 2);
            new SoapCustom();

            cOpenAPICustomMessageOPData opData = new cOpenAPICustomMessageOPData();
            Exec("3_2", "DoCustom2", "<Copies>2</Copies><Paper_Size>A4</Paper_Size>", opData);
            // The server echoes the request elements inside OutputCustomData, so XmlData is the
            // request body: the XML wrapped in InputCustomData, then Message.
            Assert.Equal("<InputCustomData><Copies>2</Copies><Paper_Size>A4</Paper_Size></InputCustomData><Message>DoCustom2</Message>", opData.XmlData);
        }

        [Fact]
        public void RegistersUnderDeviceSdkOrCallerVersion()
        {
            // One object is on a 3.1 connection, one on an unknown-version connection, and one is
            // given "3_0_0"; the loop expects each under its own key.
            SdkSoapBase.connectionInfo.Connect(new object(), "", 3, 1);
            new SoapCustom();
            SdkSoapBase.connectionInfo.Connect(new object(), "", 0, 0);
            new SoapCustom();
            new SoapCustom("3_0_0");

            // ERR_PARA from the command shows it ran under that version
            foreach (string version in new string[] { "3_1", "3_0", "3_0_0" })
            {
                Assert.Throws<SoapException>(() => Exec(version, "Hello", "<a>1</a>", null));
            }
        }

        [Theory]
        [InlineData(null, "<a>1</a>", SoapException.ErrorCode.ERR_PARA)]
        [InlineData("Hello", "<a>1</a>", SoapException.ErrorCode.ERR_PARA)]
        [InlineData("DoCustom11", "<a>1</a>", SoapException.ErrorCode.ERR_PARA)]
        [InlineData("DoCustom1", null, SoapException.ErrorCode.ERR_PARA)]
        [InlineData("DoCustom1", "<a>1</b>", SoapException.ErrorCode.FORMAT_ERROR)]
        [InlineData("DoCustom1", "text", SoapException.ErrorCode.FORMAT_ERROR)]
        [InlineData("DoCustom1", "<a-b>1</a-b>", SoapException.ErrorCode.FORMAT_ERROR)]
        public void BadInputThrowsItsCode(string message, string xmlData, SoapException.ErrorCode code)
        {
            // An explicit version keeps these cases off the current connection; opData may be null
            // because every case is expected to throw.
            new SoapCustom("2_0_0");
            SoapException e = Assert.Throws<SoapException>(() => Exec("2_0_0", message, xmlData, null));
            Assert.Equal(code, e.Code);
        }
    }
}
