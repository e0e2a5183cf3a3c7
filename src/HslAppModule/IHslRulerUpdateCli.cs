/*
 * Callbacks a UI ruler implements. HslAppViewProxy binds one into its native ruler update proxy,
 * through which the engine calls it. Every member takes the engine's style value first, unchanged.
 */
namespace HslAppModule
{
    public interface IHslRulerUpdateCli
    {
        void UpdateRuler( int style, int zoom, int start, int end, int zeroPoint, int dimen, double pageSize, int valueposi );
        void UpdateRulerCursor( int style, int pos, bool isShow );
        void UpdateRulerPos( int style, int pos );
        /// <summary>
        /// This overload also carries a page start beside the position.
        /// </summary>
        void UpdateRulerPos( int style, int pos, int pageStart );
        void InvalidateRect( int style, int left, int top, int right, int bottom );
        void UpdateWindow( int style );
        void StartTabSpaceEdit( int style, int left, int top, int right, int bottom, int nTabCount, int nIndentCount, float nNormalTabSize );
        void EndTabSpaceEdit( int style );
        void SetIndentSpaceStep( int style, int nUsedDepth );
        void SetDefaultTabSize( int style, float size );
        void UpdateUserTabStop( int style, int nTabCount );
        void UpdateTabEditSpace( int style, int left, int top, int right, int bottom );
        void CancelEditing( int style );
        void UpdateRevertState( int style, bool isRevert );
    }
}
