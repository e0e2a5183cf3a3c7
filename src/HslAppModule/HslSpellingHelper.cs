/*
 * Keeps a borrowed pointer to a native spell-check subject and forwards GetHelpInfo to it.
 * Destroy, CleanUp and both Dispose paths only null that pointer and do not release the subject.
 */
using HncBaseModule;
using HncOfficeModule;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace HslAppModule{
public partial class HslSpellingHelper : IDisposable{

    private bool m_IgnoreInactive;
    private unsafe CSpellCheckSubject* m_Subject;
    public unsafe HslSpellingHelper(CSpellCheckSubject* subject){
        m_Subject = subject;
    }
    private unsafe void Destroy(){
        m_Subject = null;
    }
    private void CleanUp(){
        Destroy();
    }

    public unsafe int GetHelpInfo(){
        CSpellCheckSubject* Subject = m_Subject;
        // Returns -1 when no subject is held, including after Dispose.
        return Subject != null ? Subject->GetHelpInfo() : -1;
    }
    #region standard dispose
    #region Dispose.cs
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing){
        if(disposing){
            Destroy();
        }else {
            Destroy();
        }
    }
    public void Dispose(){
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
    #endregion
}
}
