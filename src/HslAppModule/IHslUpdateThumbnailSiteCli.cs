/*
 * Declares what a thumbnail view asks its host for each page: page index lookup by GUID string,
 * per-page flags and text, and thumbnail images returned as native handles.
 */
using System;

namespace HslAppModule
{
    public interface IHslUpdateThumbnailSiteCli
    {
        int GetPageIndex( string pageGuid );
        int GetMasterPageIndex( string pageGuid );
        bool IsDelayLoad( int pageIndex );
        bool IsHideSlide( int pageIndex );
        bool IsAnimationTransition( int pageIndex );
        string GetAutoTransitionTime( int pageIndex );
        string GetThumbnailTooltip( int pageIndex );
        string GetThumbnailImagePath( int pageIndex );

        /// <summary>
        /// The size is boxed as ValueType, so callers and implementers must agree on its struct
        /// type.
        /// </summary>
        IntPtr GetThumbnailImage( int pageIndex, ValueType size );
        IntPtr GetThumbnailImage( int pageIndex );
        IntPtr GetCacheThumbnailImage( int pageIndex );
        bool IsPreserveMaster( int pageIndex );
    }
}
