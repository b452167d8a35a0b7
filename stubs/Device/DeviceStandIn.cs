// Stand-in for the device's OpenAPI SOAP server: answers each operation with the elements it was sent.
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace DRADEVIO.OpenApiSDK.Stubs
{
    public static class DeviceStandIn
    {
        public static void Main(string[] args)
        {
            Serve(args.Length > 0 ? args[0] : "http://127.0.0.1:50001/");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Serve(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    string soap = "http://schemas.xmlsoap.org/soap/envelope/";
                    XmlNode operation = request.GetElementsByTagName("Body", soap)[0].FirstChild;
                    string answer = "<s:Envelope xmlns:s=\"" + soap + "\"><s:Body><" + operation.Name + "Response><OutputCustomData>"
                        + operation.InnerXml + "</OutputCustomData></" + operation.Name + "Response></s:Body></s:Envelope>";
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
