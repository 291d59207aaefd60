/*
 * Invokes an action only when it is not null, so raising an event with no subscribers does
 * nothing.
 */
using System;

namespace IXVALIN.Utils
{
    public static class DelegateExtension
    {
        public static void Raise(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
