// Stand-in for DOTween's DG.Tweening.Core.TweenerCore: the typed Tweener the shortcuts return
// (T1 the tweened value, T2 the end value, TPlugOptions the plugin's options).
namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore()
        {
        }
    }
}
