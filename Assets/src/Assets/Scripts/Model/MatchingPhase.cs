namespace Assets.Scripts.Model
{
    /// <summary>
    /// Current Automat State
    /// </summary>
    public enum MatchingPhase
    {
        /// <summary>
        /// The phases after Idle are waits in the match cycle.
        /// </summary>
        Idle, // Ready for manipulations
        WaitTriggerPause, // For TriggerType = Pause use it
        WaitAfterDestroy, // for New explosions time
        WaitCreatedGems, // create gems animations & get new generated element
        ComboPause, // pause in combo animation
    }
}
