/*
 * The UI property source that the engine's property site proxy calls into.
 */
namespace HslAppModule
{
    public interface IHslAppPropertySiteCli
    {
        /// <summary>
        /// GetPropertyValue forwards only id 15 and unboxes the returned object as int.
        /// </summary>
        object GetProperty( int id, int input );
        void RegWriteValue();
    }
}
