/*
 * Declares a smart tag control's lifecycle, its paste option data, and showing, hiding or updating
 * it per view style and page.
 */
namespace HslAppModule
{
    public interface IHslSmartTagCtrlCli
    {
        void Create();
        void Destroy();
        void SetData( int pasteOption, bool isContainText );
        void Show( int viewStyle, int pageIndex, bool isRTLView );
        void Hide();
        void Update( int viewStyle, int pageIndex );
    }
}
