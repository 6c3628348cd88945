// Stand-in for Rewired's Rewired.ControllerExtensions namespace (the input package is not on this
// machine): imported by the game but unused, so it only has to exist.
namespace Rewired.ControllerExtensions
{
    public static class ControllerExtensionsPlaceholder
    {
    }
}
