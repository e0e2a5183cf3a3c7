/*
 * Provides one shared HslActionManager, created on the first GetInstance call and returned by
 * every later one. The private constructor leaves GetInstance as the only way to get it.
 * Dispose(bool) has no work, and disposal leaves s_instance set.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace HslAppModule
{
    public class HslActionManager : HncParameterSetModule.IActionManagerCli, IDisposable
    {
        private static HslActionManager s_instance = null;
        
        private HslActionManager()
        {
        }
        
        public static HslActionManager GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new HslActionManager();
            }
            return s_instance;
        }

        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
