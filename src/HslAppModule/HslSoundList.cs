using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace HslAppModule{
public class HslSoundList : IDisposable{
    private unsafe CHslUserSoundList* m_UserSoundList;
    public unsafe HslSoundList(CHslUserSoundList* userSoundList){
        m_UserSoundList = userSoundList;
    }
    /// <summary>
    ///     사용자 사운드 문서 사운드의 갯수를 반환.
    /// </summary>
    /// <returns>실패시 -1</returns>
    public unsafe int GetUserSoundCount(){
        CHslUserSoundList* userSoundList = m_UserSoundList;
        if(userSoundList == null){
            return -1;
        }
        return (int)userSoundList->GetUserSoundCount();
    }
    /// <summary>
    ///     슬라이드쇼 외부에서 문서에 추가, 제거한 출력 항목이 있는지 확인.
    /// </summary>
    /// <returns>문서에서 추가되거나 제거된 슬라이드 배경음이 있으면 true, 없으면 false</returns>
    public bool IsChangedUserSoundList(){
        unsafe{
            CHslUserSoundList* userSoundList = m_UserSoundList;
            if(userSoundList == null){
                return false;
            }
            return userSoundList->IsChangedUserSoundList();
        }
    }
    /// <summary>
    ///     슬라이드쇼 외부에서 문서에 추가, 제거한 출력 항목 에 변경이 있는지 설정.
    /// </summary>
    /// <param name="isChanged">문서에서 추가되거나 제거된 슬라이드 배경음이 있으면 true, 없으면 false</param>
    public void SetChangedUserSoundList(bool isChanged){
        unsafe{
            CHslUserSoundList* userSoundList = m_UserSoundList;
            if(userSoundList != null){
                userSoundList->SetChangedUserSoundList(isChanged);
            }
        }
    }
    // managed function
    /// <summary>
    ///     문서 사운드 리스트의 갯수를 반환.
    /// </summary>
    public unsafe int GetSoundListCount() {
        int* SoundListInfoVector = (int*)&((IHslShowSkinDoc*)Module1.GetShowSkinDoc(Module1.GetShowSkinApp()))->m_showSoundListInfo;
        return ((SoundListInfoVector[1] - SoundListInfoVector[0]) >> 2);  // (m_last - m_first) / 4
    }
    private unsafe CHslUserSoundList* GetUserSoundList() {
        return m_UserSoundList;
    }
    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose(bool disposing)
    {
        m_UserSoundList = null;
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
