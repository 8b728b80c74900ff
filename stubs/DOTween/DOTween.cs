// Stand-in for DOTween's DG.Tweening.DOTween: makes sequences and kills tweens by target.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        // Kills the tweens (not those inside a sequence) whose target is targetOrId.
        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.Kill(targetOrId, complete);
        }
    }
}
