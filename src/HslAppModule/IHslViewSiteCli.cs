/*
 * Declares host calls for view focus, page item size and screen mapping.
 */
using System;

namespace HslAppModule
{
    public interface IHslViewSiteCli
    {
        void SetFocusView();
        ValueType GetItemSize( int pageIndex );
        ValueType ClientToScreen( ValueType point );
    }
}
