/*
 * Guard helper that throws ArgumentNullException, carrying the parameter name, when a reference is
 * null.
 */
using System;

namespace IXVALIN.Utils
{
    public static class Throw
    {
        public static void IfNull(object o, string parameterName)
        {
            if(o == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
