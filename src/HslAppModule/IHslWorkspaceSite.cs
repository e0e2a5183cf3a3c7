using System.Collections.Generic;

namespace HslAppModule
{
    public interface IHslWorkspaceSite
    {
        /// <summary>
        /// 컨트롤러가 속한 워크스페이스의 화면을 갱신한다.
        /// </summary>
        /// <param name="id">컨트롤러의 아이디</param>
        /// <param name="bViewUpdate">화면 갱신 여부</param>
        void Update( int id, bool bViewUpdate );

        /// <summary>
        /// 모든 워크스페이스의 화면을 갱신한다.
        /// </summary>
        /// <param name="bViewUpdate">화면 갱신 여부</param>
        void UpdateAll( bool bViewUpdate );

        /// <summary>
        /// 선택이 변경되었시에 워크스페이스에 통지한다.
        /// </summary>
        void UpdateChangeShapeSelection();

        /// <summary>
        /// 번역 진행사항을 통지
        /// </summary>
        void NotifyTranslateProgressChanged();

        /// <summary>
        /// 컨트롤러가 속한 워크스페이스를 보여준다.
        /// </summary>
        /// <param name="id">컨트롤러의 아이디</param>
        /// <param name="isShow">보여주기 또는 숨기기</param>
        void Show( int id, bool isShow );

        /// <summary>
        /// 워크스페이스가 보이고 있는지 확인한다.
        /// </summary>
        /// <param name="id">컨트롤러의 아이디</param>
        /// <returns>보이면 true, 그렇지 않으면 false</returns>
        bool IsVisible( int id );

        /// <summary>
        /// Thumbnail's Select Item을 가져온다.
        /// </summary>
        List<KeyValuePair<int, int>> GetSelectIndex();

        /// <summary>
        /// Thumbnail's Select Item을 설정한다.
        /// </summary>
        void SetSelectIndex( List<KeyValuePair<int, int>> items );

        /// <summary>
        /// Thumbnail's Select Item을 추가한다.
        /// </summary>
        void AddSelectItem( int index );

        /// <summary>
        /// Thumbnail's Select Item을 추가한다. (직접선택)
        /// </summary>
        void AddDirectSelectItem( int index );

        void OnAnimationProgress( int nPlayedMsec );
        void OnStartAnimationProgress( int index );
        bool OnEndAnimationProgress();
    }
}
