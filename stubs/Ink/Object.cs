// Stand-in for the ink runtime's Ink.Runtime.Object (inkle's ink is not on this machine): the game only
// names it in a using alias, so it is an empty class.
namespace Ink.Runtime
{
    public class Object
    {
    }
}
