/*
 * One command-table entry: Cmd names the method ExecCommand invokes, Operation the SOAP element,
 * and the table pairs map input fields to request elements and response elements to output fields,
 * fields written as "Class.Member".
 */
namespace DRADEVIO.OpenApiSDK.Inner.Base
{
    public class Command
    {
        public string Cmd;
        public string Operation;
        public string[,] ObjIn;
        public string[,] ObjInName;
        public string[,] ObjDefIn;
        public string[,] ObjDefInName;

        // Row i of each table belongs to objIn[i] / objOut[i]; "" is skipped.
        public Command(string cmd, string operation, string unused, string[,] objWd, string[,] objIn, string[,] objInName, string[,] objDefIn, string[,] objDefInName, bool getUserInfo)
        {
            this.Cmd = cmd;
            this.Operation = operation;
            this.ObjIn = objIn;
            this.ObjInName = objInName;
            this.ObjDefIn = objDefIn;
            this.ObjDefInName = objDefInName;
        }
    }
}
