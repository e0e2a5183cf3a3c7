/*
 * The UI's handle on the engine application. It creates the native site proxies for the UI's app,
 * property and audio recorder sites and hands them to the engine app, creates frames, and frees
 * what it created when disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace HslAppModule
{
    /// <summary>
    /// Owns three native site proxies and every native frame it creates, and one Dispose releases
    /// them all. Later Dispose calls return at once because m_NativeSite is then null.
    /// </summary>
    public class HslAppProxy : IDisposable
    {
        private unsafe HslAppSiteProxy* m_NativeSite;
        private unsafe HslAppPropertySiteProxy* m_NativePropertySite;
        private unsafe CHslAudioRecorderSite* m_NativeAudioRecorderSite;
        /// <summary>
        /// Pairs each frame proxy with its native frame pointer. The pointer is kept here because
        /// ReleaseNative detaches the proxy with InitNative(null) before destroying the native
        /// frame.
        /// </summary>
        private readonly List<KeyValuePair<HslFrameProxy, IntPtr>> m_Frames = new List<KeyValuePair<HslFrameProxy, IntPtr>>();

        public unsafe HslAppProxy(IHslAppSiteCli site, IHslAppPropertySiteCli propertySite, IHslAudioRecorderSite audioRecorderSite)
        {
            // Each site proxy's handle slot sits at byte offset 4. Binding the UI object there is
            // what lets Module1's dispatch methods reach it.
            m_NativeSite = Module1.NewSiteProxy<HslAppSiteProxy>();
            Module1.SetSiteClient((SiteHandle*)((byte*)m_NativeSite + 4), site);
            m_NativePropertySite = Module1.NewSiteProxy<HslAppPropertySiteProxy>();
            Module1.SetPropertySiteClient((PropertySiteHandle*)((byte*)m_NativePropertySite + 4), propertySite);
            m_NativeAudioRecorderSite = Module1.NewSiteProxy<CHslAudioRecorderSite>();
            Module1.SetAudioRecorderSite((AudioRecorderHandle*)((byte*)m_NativeAudioRecorderSite + 4), audioRecorderSite);
            // The sites are handed to the engine app only after all three are bound, so the engine
            // never receives a site without its client.
            Module1.GetApp()->SetSites(m_NativeSite, m_NativePropertySite, m_NativeAudioRecorderSite);
        }

        /// <summary>
        /// A frame proxy over a new native frame; both live until this proxy is disposed.
        /// </summary>
        public unsafe HslFrameProxy CreateFrame()
        {
            CHslFrame* native = Module1.CreateNativeFrame();
            HslFrameProxy frame = new HslFrameProxy(this);
            frame.InitNative(native);
            m_Frames.Add(new KeyValuePair<HslFrameProxy, IntPtr>(frame, new IntPtr(native)));
            return frame;
        }

        private unsafe void ReleaseNative()
        {
            if (m_NativeSite == null)
                return;
            // The sites are unregistered first, so the engine app holds no pointer to the site
            // proxies freed below.
            Module1.GetApp()->SetSites(null, null, null);
            Module1.FreeSiteHandle((SiteHandle*)((byte*)m_NativeSite + 4));
            Module1.delete(m_NativeSite);
            m_NativeSite = null;
            // The font held at offset 8 of the property site proxy is released before the handle
            // slot and the proxy itself.
            Module1.ReleaseFontHandle(m_NativePropertySite);
            Module1.FreePropertySiteHandle((PropertySiteHandle*)((byte*)m_NativePropertySite + 4));
            Module1.delete(m_NativePropertySite);
            m_NativePropertySite = null;
            Module1.FreeAudioRecorderHandle((AudioRecorderHandle*)((byte*)m_NativeAudioRecorderSite + 4));
            Module1.delete(m_NativeAudioRecorderSite);
            m_NativeAudioRecorderSite = null;
            // Each frame proxy is disposed and detached before its native frame is destroyed. The
            // list is then cleared, so a frame is never destroyed twice.
            foreach (KeyValuePair<HslFrameProxy, IntPtr> frame in m_Frames)
            {
                frame.Key.Dispose();
                frame.Key.InitNative(null);
                Module1.DestroyNativeFrame((CHslFrame*)frame.Value.ToPointer());
            }
            m_Frames.Clear();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
