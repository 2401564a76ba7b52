/*
 * Defines an exception type that carries only a message, passed unchanged to the base Exception.
 */
using System;

namespace Valletor.Core.ValletorExceptions
{
    public class StudentException:Exception
    {
        public StudentException(string errorMessage):base(errorMessage)
        {

        }
    }
}
