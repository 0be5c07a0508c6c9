/*
 * Exception type that adds no members; its constructors pass the message and inner exception
 * straight to Exception.
 */
using System;

namespace TorveTia.ValraDex.Runtime
{
    public class RuntimeException : Exception
    {
        public RuntimeException() : base()
        { }

        public RuntimeException(String message) : base(message)
        { }

        public RuntimeException(String message, Exception inner) : base (message, inner)
        { }
    }
}
