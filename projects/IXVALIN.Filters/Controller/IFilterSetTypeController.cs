/*
 * Exposes only Dispose, so holders of this type can do nothing but release it.
 */
using System;

namespace IXVALIN.Filters.Controller
{
    internal interface IFilterSetTypeController : IDisposable
    {
    }
}
