// Stand-in for DOTween's Ease (DG.Tweening): the eases the game uses, and OutQuad, DOTween's default.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InBack,
        OutBack,
        InOutSine,
        OutQuad
    }
}
