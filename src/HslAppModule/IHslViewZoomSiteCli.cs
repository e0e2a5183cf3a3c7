/*
 * Declares reading, fitting and setting a view's zoom, and sizing at a zoom.
 */
using System.Windows;

namespace HslAppModule
{
    public interface IHslViewZoomSiteCli
    {
        float  GetZoom();
        float GetFitZoom();
        void SetRatioZoom( float zoom );
        Size GetZoomSize( float zoom );
    }
}
