/*
 * Base for SOAP command objects. Each instance binds, when it is built, to the last connection.
 * ProcessCommand reads the input objects' public fields by reflection into request elements and
 * posts the envelope through one shared HttpClient. When a return value is wanted, it copies
 * response elements back into the output objects' fields. Connection data and the command registry
 * are static, so all instances share them.
 */
using System;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Xml;
using DRADEVIO.OpenApiSDK.util;

namespace DRADEVIO.OpenApiSDK.Inner.Base
{
    public class SdkSoapBase
    {
        public static ConnectionInfo connectionInfo = new ConnectionInfo();
        private static HttpClient m_httpClient = new HttpClient();

        protected int m_iRootObjHash;
        protected DebugLog m_debugLog;

        public SdkSoapBase()
        {
            // Taken once here, so a later Connect leaves existing objects on their old connection.
            this.m_iRootObjHash = connectionInfo.CurrentRootObjHash;
            this.m_debugLog = new DebugLog();
        }

        protected bool RequireOpenAPIVersion(SdkSoapBase obj)
        {
            // True only when major is above 0, so a 0, 0 (unknown) connection gives false.
            return connectionInfo.GetVersion_Major(obj.m_iRootObjHash) > 0;
        }

        protected string GetOuterStructNameSpace()
        {
            return "DRADEVIO.OpenApiSDK";
        }

        protected void IsMemberUsed(object obj, string[] names, ref bool[] isUsed)
        {
            // Needs a public IsMemberUsed(string) returning bool; without it isUsed is left
            // unchanged. isUsed needs at least names.Length entries.
            MethodInfo method = obj.GetType().GetMethod("IsMemberUsed", new Type[] { typeof(string) });
            if (method == null || method.ReturnType != typeof(bool))
            {
                return;
            }
            for (int i = 0; i < names.Length; i++)
            {
                isUsed[i] = (bool)method.Invoke(obj, new object[] { names[i] });
            }
        }

        protected bool GetObjectValue(Assembly assm, string nameSpace, string path, object obj, ref object value)
        {
            // Gives false for a missing field, an object of another class, or a null value.
            FieldInfo field = FindField(assm, nameSpace, path, obj);
            if (field == null)
            {
                return false;
            }
            value = field.GetValue(obj);
            return value != null;
        }

        protected void ProcessCommand(string cmd, object[] objIn, object[] objOut, bool isRetValueUsed)
        {
            // GetCommand matches this exact instance, so the Command must have been registered
            // with it.
            Command command = SoapContainer.GetCommand(this, cmd);
            string url = connectionInfo.GetUrl(m_iRootObjHash);

            string body = "";
            for (int i = 0; i < command.ObjIn.GetLength(0); i++)
            {
                for (int j = 0; j < command.ObjIn.GetLength(1); j++)
                {
                    object value = null;
                    // Empty paths, missing fields and null values add nothing; for example, a null
                    // Message yields no <Message> element at all.
                    if (command.ObjIn[i, j] != "" && GetObjectValue(objIn[i].GetType().Assembly, GetOuterStructNameSpace(), command.ObjIn[i, j], objIn[i], ref value))
                    {
                        body += "<" + command.ObjInName[i, j] + ">" + value + "</" + command.ObjInName[i, j] + ">";
                    }
                }
            }
            string envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + command.Operation + ">" + body + "</" + command.Operation + "></s:Body></s:Envelope>";

            m_debugLog.OutputFormattedDebugString("    " + command.Operation + "    " + url);
            // Sent synchronously; any non-2xx status throws HttpRequestException before the body
            // is read.
            HttpResponseMessage response = m_httpClient.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(envelope, Encoding.UTF8, "text/xml") });
            response.EnsureSuccessStatusCode();
            if (!isRetValueUsed)
            {
                return;
            }

            XmlDocument answer = new XmlDocument();
            answer.Load(response.Content.ReadAsStream());
            for (int i = 0; i < command.ObjDefIn.GetLength(0); i++)
            {
                for (int j = 0; j < command.ObjDefIn.GetLength(1); j++)
                {
                    if (command.ObjDefIn[i, j] == "")
                    {
                        continue;
                    }
                    // Takes the first element with that tag anywhere in the answer; the indexer
                    // gives null when there is none, and the field keeps its value.
                    XmlNode node = answer.GetElementsByTagName(command.ObjDefInName[i, j])[0];
                    FieldInfo field = FindField(objOut[i].GetType().Assembly, GetOuterStructNameSpace(), command.ObjDefIn[i, j], objOut[i]);
                    if (node != null && field != null)
                    {
                        // InnerXml keeps child markup, so nested elements arrive as XML text.
                        field.SetValue(objOut[i], node.InnerXml);
                    }
                }
            }
        }

        // path is "Class.Member"
        private static FieldInfo FindField(Assembly assm, string nameSpace, string path, object obj)
        {
            // path needs a dot. The class must be obj's type, a base or an interface, or else the
            // result is null.
            string[] parts = path.Split('.');
            Type type = assm.GetType(nameSpace + "." + parts[0]);
            if (type == null || !type.IsInstanceOfType(obj))
            {
                return null;
            }
            return type.GetField(parts[1]);
        }
    }
}
