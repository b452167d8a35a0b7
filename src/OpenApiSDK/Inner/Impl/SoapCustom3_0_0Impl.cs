/*
 * Handles the custom-message command of the SOAP API: each constructor builds a one-entry command
 * table mapping OpenAPI_CustomMessage to the DoCustom operation, with its input and output member
 * paths, and registers it with SoapContainer under a version key. The parameterless constructor
 * takes that key from the connection's major and minor version when RequireOpenAPIVersion holds,
 * otherwise from SdkInfo; the other constructor uses the key it is given. OpenAPI_CustomMessage
 * checks the Message and XmlData members of the request before handing the call to ProcessCommand.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using DRADEVIO.OpenApiSDK.Inner.Base;
using DRADEVIO.OpenApiSDK.util;

namespace DRADEVIO.OpenApiSDK.Inner.Impl
{
    public class SoapCustom : SdkSoapBase
    {
        /// <summary>
        /// Version key the command table is registered under, in major_minor form from the
        /// parameterless constructor or whatever string the other constructor receives.
        /// </summary>
        protected string m_ConnectedVersion;
        /// <summary>
        /// Its input paths are the same strings OpenAPI_CustomMessage later reads through
        /// GetObjectValue, so renaming one side needs the other to match.
        /// </summary>
        protected Command[] GetCommandTbl;

        public SoapCustom()
            :base()
        {
#region GetCommandTbl definition

            this.m_ConnectedVersion = null;

            // Each objIn path lines up column by column with its name in objInName, and the single
            // objDefIn output path pairs with OutputCustomData.
            this.GetCommandTbl = new Command[] {
                                // cmd: OpenAPI_CustomMessage : DoCustom
                                new Command("OpenAPI_CustomMessage", "DoCustom", "", 

                                new string[,] { // objWd
                                               {"",""},
                                },
                                               new string[,] { // objIn
                                               {"cOpenAPICustomMessageIPData.XmlData", "cOpenAPICustomMessageIPData.Message"},
{"", ""},
                                },
                                new string[,] { // objInName
                                               {"InputCustomData", "Message"},
{"", ""},
                                },
                                           new string[,] { // objDefIn
                                           { "cOpenAPICustomMessageOPData.XmlData" }, 
                                           { "" }, 
                                          },
                                new string[,] { // objDefInName
                                               {"OutputCustomData"},
                                               {""},
                                },
                                false // GetUserInfo
                                )
                                ,
            };
#endregion

#region Register Command
            if (RequireOpenAPIVersion(this))
            {
                // With connection major 3 and minor 0 the key becomes "3_0"; the version is looked
                // up per root object through m_iRootObjHash.
                m_ConnectedVersion = connectionInfo.GetVersion_Major(m_iRootObjHash).ToString() + "_" + connectionInfo.GetVersion_Minor(m_iRootObjHash).ToString();
            }
            else
            {
                m_ConnectedVersion = SdkInfo.Version_Major.ToString() + "_" + SdkInfo.Version_Minor.ToString();
            }

            // Registration must follow the key assignment, since the table is filed under that
            // key; the array is passed by ref, so the container may replace it.
            DRADEVIO.OpenApiSDK.Inner.Base.SoapContainer.RegistCommandTbl(m_ConnectedVersion, ref this.GetCommandTbl, this);
                        
            }
#endregion
        /// <param name="version">ex) 3_0_0</param>
        public SoapCustom(string version)
            : base()
        {
#region GetCommandTbl definition

            this.m_ConnectedVersion = null;

            this.GetCommandTbl = new Command[] {
                                // cmd: OpenAPI_CustomMessage : DoCustom
                                new Command("OpenAPI_CustomMessage", "DoCustom", "", 

                                new string[,] { // objWd
                                               {"",""},
                                },
                                               new string[,] { // objIn
                                               {"cOpenAPICustomMessageIPData.XmlData", "cOpenAPICustomMessageIPData.Message"},
{"", ""},
                                },
                                new string[,] { // objInName
                                               {"InputCustomData", "Message"},
{"", ""},
                                },
                                           new string[,] { // objDefIn
                                           { "cOpenAPICustomMessageOPData.XmlData" }, 
                                           { "" }, 
                                          },
                                new string[,] { // objDefInName
                                               {"OutputCustomData"},
                                               {""},
                                },
                                false // GetUserInfo
                                )
                                ,
            };
#endregion

#region Register Command
// The caller's string becomes the key unchecked, so it must match the form used when the table is
// looked up.
m_ConnectedVersion = version;


                        DRADEVIO.OpenApiSDK.Inner.Base.SoapContainer.RegistCommandTbl(m_ConnectedVersion, ref this.GetCommandTbl, this);
                        
            }
#endregion

#region  Interface Functions         
        /// <summary>
        /// cmd: OpenAPI_CustomMessage
        /// operation: DoCustom
        /// </summary>
        protected int OpenAPI_CustomMessage(string cmd, object[] objIn, object[] objOut)
        {
            // A null or empty argument array fails with ERR_PARA before anything reads objIn[0].
            if (objIn == null)
            {
                // Exception:I/O parameter null
                throw new SoapException(SoapException.ErrorCode.ERR_PARA);
            }
            if (objIn.GetLength(0) == 0)
            {
                // Exception:I/O parameter null
                throw new SoapException(SoapException.ErrorCode.ERR_PARA);
            }
            // GetObjectValue resolves the member paths against the assembly of the request
            // object's type.
            Assembly assm = Assembly.GetAssembly(objIn[0].GetType());

            try
            {
                // Starts true; IsMemberUsed receives it by ref for OperatorInfoEnabled, and
                // whatever it holds afterwards is what ProcessCommand gets.
                bool[] isRetValueUsed = { true };
                string[] strRetValueUsedPropertyNames = { "OperatorInfoEnabled" };

                // Checking whether IsMemberUsed function exists or not
                IsMemberUsed(objIn[0], strRetValueUsedPropertyNames, ref isRetValueUsed);

                // Check, Get the Message data.
                object objMessage = null;
                if (!GetObjectValue(assm, GetOuterStructNameSpace(), "cOpenAPICustomMessageIPData.Message", objIn[0], ref objMessage))
                {
                    m_debugLog.OutputFormattedDebugString("    [ERR_PARA]DoCustom    Message");
                    throw new SoapException(SoapException.ErrorCode.ERR_PARA);
                }
                string strMessage = (string)objMessage;
                // The test is case-insensitive, so "docustom5" passes as well as "DoCustom5".
                if (strMessage.ToLower().IndexOf("docustom") < 0)
                {
                    m_debugLog.OutputFormattedDebugString("    [ERR_PARA]DoCustom    Message");
                    throw new SoapException(SoapException.ErrorCode.ERR_PARA);
                }
                // The first eight characters, the length of "DoCustom", are dropped and the rest
                // is parsed: "DoCustom7" gives 7, while "DoCustomX" makes Convert throw, and that
                // exception passes unchanged through the outer rethrow.
                int iMessage_No = Convert.ToInt32(strMessage.Remove(0, 8));
                // Only message numbers 1 through 10 are accepted; "DoCustom11" fails with
                // ERR_PARA.
                if (iMessage_No < 1 || iMessage_No > 10)
                {
                    m_debugLog.OutputFormattedDebugString("    [ERR_PARA]DoCustom    Message");
                    throw new SoapException(SoapException.ErrorCode.ERR_PARA);
                }

                // Check, Get the InputCustomData data.
                XmlDocument xmlDoc = new XmlDocument();
                object objInputCustomData = null;
                if (!GetObjectValue(assm, GetOuterStructNameSpace(), "cOpenAPICustomMessageIPData.XmlData", objIn[0], ref objInputCustomData))
                {
                    m_debugLog.OutputFormattedDebugString("    [ERR_PARA]DoCustom    InputCustomData");
                    throw new SoapException(SoapException.ErrorCode.ERR_PARA);
                }
                try
                {
                    // Wrapping in a root element lets the data hold several top-level elements;
                    // any parse failure is reported as FORMAT_ERROR instead of the XML exception.
                    xmlDoc.LoadXml("<root>" + objInputCustomData + "</root>");
                }
                catch (Exception)
                {
                    throw new SoapException(SoapException.ErrorCode.FORMAT_ERROR);
                }

                // Matches every element below the added root at any depth; text-only data such as
                // "abc" yields none and is rejected.
                XmlNodeList xmlNodeList = xmlDoc.DocumentElement.GetElementsByTagName("*");
                if (xmlNodeList.Count == 0)
                {
                    throw new SoapException(SoapException.ErrorCode.FORMAT_ERROR);
                }

                string name_buf = "";
                foreach (XmlNode xmlNodeTmp in xmlNodeList)
                {
                    name_buf += xmlNodeTmp.Name;
                }
                // Stripping underscores makes them the only non-alphanumeric character allowed in
                // names; for <a_b/><c-d/> the buffer becomes "abc-d" and the hyphen fails below.
                name_buf = name_buf.Replace("_", "");

                for (int j = 0; j < name_buf.Length; j++)
                {
                    try
                    {
                        // Convert.ToByte on a char throws for code points above 255, so such names
                        // fail with FORMAT_ERROR; letters and digits within that range still reach
                        // the next test.
                        Convert.ToByte(name_buf[j]);
                    }
                    catch (Exception)
                    {
                        throw new SoapException(SoapException.ErrorCode.FORMAT_ERROR);
                    }

                    if (!Char.IsLetterOrDigit(name_buf, j))
                    {
                        throw new SoapException(SoapException.ErrorCode.FORMAT_ERROR);
                    }
                }

                // Reached only when every check has passed.
                ProcessCommand(cmd, objIn, objOut, isRetValueUsed[0]);
            }
            catch (Exception)
            {
                // Rethrows unchanged, so SoapException codes and conversion errors reach the
                // caller as raised.
                throw;
            }
            // Failures surface only as exceptions; a normal return is always 0.
            return 0;
        }
#endregion
    }
}
