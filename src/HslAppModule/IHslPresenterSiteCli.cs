/*
 * Callbacks a presenter UI implements, and every member returns nothing.
 */
namespace HslAppModule
{
    public interface IHslPresenterSiteCli
    {
        void ChangePage( int pageIndex );
        void UpdateTime();
        void UpdateControl( int width );
        void UpdateZoomControl();
        void SetFocusMainView();
    }
}
