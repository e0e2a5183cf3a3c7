/*
 * Declares scrollbar control for a view: setting or resetting total and page extents, reading and
 * setting positions, and querying limits and visibility per bar.
 */
namespace HslAppModule
{
    public interface IHslViewScrollSiteCli
    {
        void SetScrollSize( int totalX, int totalY, int pageX, int pageY );
        void ResetScrollSize( int totalX, int totalY, int pageX, int pageY );
        void ResetScrollPos( int index );
        void ResetScrollPos();
        int GetScrollLimit( int bar );
        bool IsEnableScrollbar( int bar );
        void SetScrollPos( int bar, int pos );
        int GetScrollPos( int bar );
        bool IsVisibleScrollbar( int bar );
        int GetScrollSize( int bar );
        bool IsAlwaysShowScrollBar( int bar );
    }
}
