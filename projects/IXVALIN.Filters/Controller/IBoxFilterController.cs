/*
 * Declares a disposable box filter controller exposing its view and a visibility switch.
 */
using System;

namespace IXVALIN.Filters.Controller
{
    internal interface IBoxFilterController : IDisposable
    {
        object View { get; }
        void SetVisible(bool visible);
    }
}
