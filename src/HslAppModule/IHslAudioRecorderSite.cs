/*
 * Receives the engine audio recorder's stop notice through NotifyAudioRecorderStop.
 */
namespace HslAppModule
{
    public interface IHslAudioRecorderSite
    {
        void OnNotifyStop();
    }
}
