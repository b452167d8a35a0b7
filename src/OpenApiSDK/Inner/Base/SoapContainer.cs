/*
 * Static registry from a (version, operation) pair to a Command and the object that carries it
 * out. ExecCommand dispatches by reflection, and GetCommand lets that object find its Command
 * again.
 */
using System.Collections.Generic;
using System.Reflection;

namespace DRADEVIO.OpenApiSDK.Inner.Base
{
    public static class SoapContainer
    {
        // (version, operation) -> the command and the object that runs it
        private static Dictionary<(string, string), (Command Cmd, object Obj)> m_Commands = new Dictionary<(string, string), (Command Cmd, object Obj)>();

        public static void RegistCommandTbl(string version, ref Command[] tbl, object obj)
        {
            foreach (Command command in tbl)
            {
                // Registering the same pair again replaces the earlier entry.
                m_Commands[(version, command.Operation)] = (command, obj);
            }
        }

        public static Command GetCommand(object obj, string cmd)
        {
            foreach ((Command Cmd, object Obj) entry in m_Commands.Values)
            {
                // Compares by reference, so only the registering instance matches; null means no
                // match.
                if (entry.Obj == obj && entry.Cmd.Cmd == cmd)
                {
                    return entry.Cmd;
                }
            }
            return null;
        }

        public static int ExecCommand(string version, string operation, object[] objIn, object[] objOut)
        {
            (Command Cmd, object Obj) entry = m_Commands[(version, operation)];
            // The handler is a non-public instance method named by Cmd that returns int; an
            // unregistered pair throws KeyNotFoundException.
            MethodInfo method = entry.Obj.GetType().GetMethod(entry.Cmd.Cmd, BindingFlags.Instance | BindingFlags.NonPublic);
            // DoNotWrapExceptions lets a SoapException reach callers unwrapped.
            return (int)method.Invoke(entry.Obj, BindingFlags.DoNotWrapExceptions, null, new object[] { entry.Cmd.Cmd, objIn, objOut }, null);
        }
    }
}
