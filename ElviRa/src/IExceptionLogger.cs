/*
 * Single-method contract that accepts an exception to be logged.
 */
using System;

namespace ElviRa
{
    public interface IExceptionLogger
    {
        void Log(Exception e);
    }
}
