// Stand-in for DOTween's RotateMode (DG.Tweening): Fast turns the shortest way, WorldAxisAdd adds the angles.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        WorldAxisAdd
    }
}
