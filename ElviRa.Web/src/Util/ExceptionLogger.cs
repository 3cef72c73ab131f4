/*
 * Implements IExceptionLogger by passing each exception to the application-wide Global.Log.
 */
using System;

namespace ElviRa.Web.Util
{
    public class ExceptionLogger : IExceptionLogger
    {
        public void Log(Exception e)
        {
            Global.Log(e);
        }
    }
}
