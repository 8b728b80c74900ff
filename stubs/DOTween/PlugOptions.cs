// Stand-in for DOTween's DG.Tweening.Plugins.Options: the option types named by the shortcuts'
// TweenerCore types (no options are set here).
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }

    public struct QuaternionOptions
    {
    }
}
