namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    /// <summary>
    /// What a division's promotion counts: goals or medals.
    /// </summary>
    public enum PrometedType { Goal, Medal }
}
