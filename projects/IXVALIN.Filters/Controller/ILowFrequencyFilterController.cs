/*
 * Declares a disposable low-frequency filter controller that exposes its view object.
 */
using System;

namespace IXVALIN.Filters.Controller
{
    internal interface ILowFrequencyFilterController : IDisposable
    {
        object View { get; }
    }
}
