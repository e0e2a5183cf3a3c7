/*
 * An empty interface, so implementing it adds no members.
 */
namespace HslAppModule
{
    public interface IHslNotifyChangePageCli
    {
    }
}
