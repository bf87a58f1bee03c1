// Stand-in for DOTween's TweenCallback (DG.Tweening): a tween's callback.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
