namespace BubbleUniversal
{
    /// <summary>
    /// Asks the player to rate the game. Rating is remembered, so the popup does not come back.
    /// </summary>
    public class RateUsPopUp : BasePopUp
    {
        public void Rate()
        {
            UnlockManager.instance.SetRateused();
            Close();
        }

        public void Later()
        {
            Close();
        }
    }
}
