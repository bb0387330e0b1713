// Stand-in for DOTween's TweenCallback delegate (DG.Tweening): a callback with no arguments.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
