/*
 * Exposes only Dispose, so a holder can do nothing but release the controller.
 */
using System;

namespace IXVALIN.Filters.Controller
{
    internal interface IHighFrequencyLiftController : IDisposable
    {
    }
}
