/*
 * Gives the calling method's source line from the stack trace by skipping GetLineNum's own frame,
 * or 0 when no frame or line information is available.
 */
using System.Diagnostics;

namespace CToolClassLib.Sys
{
    public class CWinSysGetCodeFile
    {
        /// <summary>
        /// 调用者所在的行号
        /// </summary>
        public static int GetLineNum()
        {
            StackFrame stackFrame = new StackTrace(1, true).GetFrame(0);
            return stackFrame == null ? 0 : stackFrame.GetFileLineNumber();
        }
    }
}
