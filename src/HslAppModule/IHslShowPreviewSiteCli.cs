using System.Windows;

namespace HslAppModule
{
    public interface IHslShowPreviewSiteCli
    {
        void ShowView( bool isShow  );
        void SetFixed( bool isFixed  );

        /// <summary>
        /// 동기화 페이지를 설정한다.
        /// </summary>
        void SyncPage( int pageIndex );

        /// <summary>
        /// 진행선이 보인다.
        /// </summary>
        bool IsShowFrame();

        /// <summary>
        /// 진행선의 사각형을 가져온다.
        /// </summary>
        Rect GetFrameRect();

        void SetWindowPos( int left, int top, int width, int height );
    }
}
