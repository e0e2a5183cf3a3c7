namespace HslAppModule
{
    public interface IHslViewUpdateCli
    {
        /// <summary>
        /// Workspace의 화면을 갱신한다.
        /// </summary>
        /// <param name="state">상태</param>
        /// <param name="left">갱신 영역 left</param>
        /// <param name="top">갱신 영역 top</param>
        /// <param name="width">갱신 영역 width</param>
        /// <param name="height">갱신 영역 height</param>
        /// <param name="isErase">Background를 지워야 하나 유무</param>
        void Update( ViewUpdateState state, int left, int top, int width, int height, bool isErase );

        /// <summary>
        /// Workspace의 화면을 초기화 한다.
        /// </summary>
        void UpdateResetPage( bool isAsync, bool isNotInvalidate );

        /// <summary>
        /// 자동 스크롤을 보정한다.
        /// </summary>
        void UpdateChangePage( bool isReDraw );
        

        /// <summary>
        /// 라이브 화면 정보 갱신
        /// </summary>
        void UpdateLivePreview();

        /// <summary>
        /// 썸네일 화면을 갱신한다.
        /// </summary>
        /// <param name="index">페이지 번호</param>
        void UpdateThumbnailPage( int index );
    }

    public enum ViewUpdateState
    {
        None = 0,
        DocumentChanged,            // 문서가 변경됨
        SelectChanged,              // 선택 되고 있는 객체가 변경됨
        TrackingChanged,            // 객체의 Tracking 이동 및 회전 상태가 변경됨
        TableCellSelectChanged,     // 표의 셀 선택이 변경됨.
        StateEditorBounds,          // 문서에서 Editor Bounds이 변경됨
        ViewInvalidate              // 전체화면
    }
}
