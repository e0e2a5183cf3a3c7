using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace HslAppModule{
/// <summary>
///     번역 결과 값을 가지고 있는 Item에 대한 구조체.
/// </summary>
public class TranslateData {
    public int itemId;        //!< Slide Show에서 번역 문자열을 선택했을 때, 등록된 문자열 Index.
    public string shapeName;
    public string strText;    //!< 원문 문자열.
    public string strTranslatedText;  //!< 번역 문자열.
    public int startPos;      //!< 번역 대상 원문 문자열 시작 위치.
    public int endPos;        //!< 번역 대상 원문 문자열 종료 위치.
    public unsafe TranslateData(int nItemID, ushort* nShapeName, ushort* oriText, ushort* transText, int nStartPos, int nEndPos){
		 itemId = nItemID;
		 shapeName = new string((char*)nShapeName);
		 strText = new string((char*)oriText);
		 strTranslatedText = new string((char*)transText);
		 startPos = nStartPos;
		 endPos = nEndPos;
	}
}

/// <summary>
///     번역 관련 기능을 처리해주는 클래스.
/// </summary>
public class HslTranslateManager : IDisposable {
    private HslFrameProxy m_FrameProxy;
    /// <summary>
    ///     프레임을 통해 이 매니저를 생성하셔야 합니다.
    /// </summary>
    public HslTranslateManager(HslFrameProxy frame) {
        m_FrameProxy = frame;
    }
    /// <summary>
    ///     번역 기능을 시동합니다.
    /// </summary>
    public void OnTranslateLanguageStart(){
        unsafe{
            Module1.hwpl_TransLanguageStart(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     번역 초기화 과정에서 문서 언어의 코드를 등록합니다.
    /// </summary>
    /// <param name="currentLanguage">문서의 언어의 언어 코드</param>
    public void SetDocumentLanguageCode(int currentLanguage) {
        unsafe{
            Module1.hwpl_TransSetDocLangCode(m_FrameProxy.GetNativeFrame()->GetTranslateManager(), currentLanguage);
        }
    }
    /// <summary>
    ///     번역 초기화 과정에서 번역 언어의 코드를 등록합니다.
    /// </summary>
    /// <param name="currentLanguage">번역어의 언어 코드</param>
    public void SetTranslateLanguageCode(int currentLanguage) {
        unsafe{
            Module1.hwpl_TransSetTransLangCode(m_FrameProxy.GetNativeFrame()->GetTranslateManager(), currentLanguage);
        }
    }
    /// <summary>
    ///     번역 기능을 시동하기 전 호출되는 함수입니다.
    /// </summary>
    public void OnTranslateReady(){
        unsafe{
            Module1.hwpl_TransReady(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     번역 기능을 시동한 후 호출되는 함수입니다.
    /// </summary>
    public void OnTranslateStart(){
        unsafe{
            Module1.hwpl_TransStart(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     번역 기능을 정지합니다.
    /// </summary>
    public void OnTranslateStop(){
        unsafe{
            Module1.hwpl_TransStop(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     번역이 되어 있는 리스트를 초기화하는 함수입니다.
    /// </summary>
    public void OnTranslateReset(){
        unsafe{
            Module1.hwpl_TransReset(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     번역 기능에 문제가 생겼을 때, 도움말을 보여주는 함수입니다.
    /// </summary>
    public void OnTranslateHelp(){
        unsafe{
            Module1.hwpl_TransHelp(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     번역 타입을 설정해주는 값.
    /// </summary>
    /// <param name="type">번역 체크 타입.전체 문서(HSL_TRANS_CHECK_ALL),선택 슬라이드(HSL_TRANS_CHECK_SELECTEDSLIDE)</param>
    public void OnTranslateType(int type) {
        unsafe {
            m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_transStatus.nTranslatedPer = type;
        }
    }
    /// <summary>
    ///     번역 상태를 반환합니다.
    /// </summary>
    public int GetTranslateState() {
        unsafe {
            return m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_transStatus.nTransState;
        }
    }
    /// <summary>
    ///     번역 중일때 번역 완료된 비율을 반환합니다.
    /// </summary>
    public double GetProgressValue() {
        unsafe {
            return m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_transStatus.m_percent;
        }
    }
    /// <summary>
    ///     번역 작업을 할 수 있는 총 글자수.
    /// </summary>
    public int GetTranslateTotalAmount() {
        unsafe {
            return m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_transStatus.m_nTotalAmount;
        }
    }
    /// <summary>
    ///     번역 작업을 한 후 남아있는 글자 수.
    /// </summary>
    public int GetTranslateRemainAmount() {
        unsafe {
            return m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_transStatus.m_nRemainAmount;
        }
    }
    public void OnTranslateAction(){
        unsafe{
            Module1.hwpl_TransOnTranslateAction(m_FrameProxy.GetNativeFrame()->GetTranslateManager());
        }
    }
    /// <summary>
    ///     지정한 위치의 번역 항목을 제거합니다.
    /// </summary>
    /// <param name="index">제거할 항목의 index</param>
    public void RemoveTranslateItemAt(int index){
        unsafe{
            Module1.hwpl_TransRemoveTranslateItemAt(m_FrameProxy.GetNativeFrame()->GetTranslateManager(), index);
        }
    }
    /// <summary>
    ///     번역 결과가 업데이트 되었는지 확인.
    /// </summary>
    /// <returns><c>true</c>: 번역 결과가 업데이트 된 상태. <c>false</c>: 번역 결과가 업데이트 되지 않은 상태</returns>
    public bool IsUpdateResult(){
        unsafe{
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg == null){
                return false;
            }
            return hpl_TransMrg->IsUpdateResult();
        }
    }
    /// <summary>
    ///     번역 결과 업데이트 여부 상태를 초기화합니다.
    /// </summary>
    public void ResetUpdateResult() {
        unsafe {
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg != null){
                hpl_TransMrg->ResetUpdateResult();
            }
        }
    }
    /// <summary>
    ///     유료 사용자의 남은 사용량을 갱신합니다.
    /// </summary>
    public void RefreshPaidRemainAmount() {
        unsafe {
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg != null){
                hpl_TransMrg->RefreshPaidRemainAmount();
            }
        }
    }
    /// <summary>
    ///     유료 사용자의 한달 사용량 가져옴.
    /// </summary>
    public int GetTranslateTotalChargedAmount() {
        unsafe {
            return m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_amountStatus.m_nMonthCharged;
        }
    }
    /// <summary>
    ///     유료 사용자의 한달 남은 양 가져옴.
    /// </summary>
    public int GetTranslateRemainChargedAmount() {
        unsafe {
            return m_FrameProxy.GetNativeFrame()->GetTranslateManager()->m_amountStatus.m_nMonthRemain;
        }
    }
    /// <summary>
    ///     번역시 에러 발생여부 설정
    /// </summary>
    /// <param name="isError"><c>true</c>: 에러발생. <c>false</c>: 에러 발생 해제</param>
    public void SetErrorState(bool isError) {
        unsafe {
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg != null){
                hpl_TransMrg->SetErrorState(isError ? 1 : 0);
            }
        }
    }
    /// <summary>
    ///     번역시 에러 발생여부 가져옴.
    /// </summary>
    /// <returns><c>true</c>: 에러 발생. <c>false</c>: 에러 발생 안함</returns>
    public bool IsErrorState() {
        unsafe {
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg == null){
                return false;
            }
            return hpl_TransMrg->IsErrorState() != 0;
        }
    }
    /// <summary>
    ///     번역시 마지막으로 발생한 에러 코드 가져옴.
    /// </summary>
    /// <returns>에러 코드번호.-1이면 구할 수 없음.</returns>
    public int GetLastErrorCode(){
        unsafe {
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg == null){
                return -1;
            }
            return hpl_TransMrg->m_nLastErrorCode;
        }	
    }
    /// <summary>
    ///     유료 서비스의 기능의 번역 언어가 변경 가능한 조합인지 확인
    /// </summary>
    /// <returns>true: 유효한 조합. false: 유효하지 않은 조합</returns>
    public bool CheckSelectedLanguagePair() {
        unsafe {
            CHslTranslateManager* hpl_TransMrg = m_FrameProxy.GetNativeFrame()->GetTranslateManager();
            if(hpl_TransMrg == null){
                return false;
            }
            return hpl_TransMrg->CheckSelectedLanguagePair() != 0;
        }
    }

    // managed function
    /// <summary>
    ///     번역 매니저(CHslTranslateManager)의 포인터를 얻습니다.
    /// </summary>
    private unsafe CHslTranslateManager* GetNative() {
        return m_FrameProxy.GetNativeFrame()->GetTranslateManager();
    }

    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
    }
    public void Dispose()
    {
            Dispose(true);
            GC.SuppressFinalize(this);
    }
    #endregion
    #endregion
}
}
