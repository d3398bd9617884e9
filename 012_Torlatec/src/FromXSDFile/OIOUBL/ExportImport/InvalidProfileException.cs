/*
 * Exception type that carries only a message about an invalid profile.
 */
using System;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public class InvalidProfileException : Exception
    {
        public InvalidProfileException(string message) : base(message)
        {
        }
    }
}
