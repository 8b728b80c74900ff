// Stand-in for DOTween's enums (DG.Tweening.Ease, LoopType, RotateMode): the eases and modes the
// game uses.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutSine,
        InOutSine,
        InBack,
        OutBack,
        OutElastic
    }

    public enum LoopType
    {
        // Each loop starts again from the start value.
        Restart,
        // Every other loop plays backwards.
        Yoyo,
        // Each loop goes on from where the last one ended.
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }
}
