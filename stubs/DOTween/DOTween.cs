// Stand-in for DOTween's DG.Tweening namespace (the package is not on this machine): imported by
// the game but unused, so it only has to exist.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
