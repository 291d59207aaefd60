/*
 * Gives the controller's view as a plain object, so callers need no UI type. The controller can
 * also be disposed.
 */
using System;

namespace IXVALIN.Filters.Controller
{
    internal interface ISubFrequencyFilterController : IDisposable
    {
        object View { get; }
    }
}
