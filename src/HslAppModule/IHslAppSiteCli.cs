/*
 * The UI app site that the engine asks for new frames.
 */
namespace HslAppModule
{
    public interface IHslAppSiteCli
    {
        /// <summary>
        /// CreateFrameFromSite gives the engine this frame's native IHslFrame, or null when this
        /// returns null.
        /// </summary>
        HslFrameProxy CreateFrame( bool isShow, bool isNewDoc );
    }
}
