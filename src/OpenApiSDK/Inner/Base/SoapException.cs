/*
 * Exception carrying an ErrorCode; its Message is the code's name, such as "ERR_PARA".
 */
using System;

namespace DRADEVIO.OpenApiSDK.Inner.Base
{
    public class SoapException : Exception
    {
        public enum ErrorCode
        {
            ERR_PARA,
            FORMAT_ERROR,
        }

        public ErrorCode Code;

        public SoapException(ErrorCode code)
            : base(code.ToString())
        {
            this.Code = code;
        }
    }
}
