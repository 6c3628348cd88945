// Stand-in for Yarn Spinner's Yarn.Unity namespace (the package is not on this machine): imported
// by the game but unused, so it only has to exist.
namespace Yarn.Unity
{
    public class DialogueUI
    {
    }
}
