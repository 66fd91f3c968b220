namespace SybeVan
{
    /// <summary>
    /// What a binding of a handset key shows in the lists and does when its key is pressed.
    /// </summary>
    public interface IEsyTouchAction
    {
        string DisplayMember { get; }

        EsyTouchWin.EsyTouchKeyPress ValueMember { get; }

        string AssignmentToString();

        string AssignmentWithActionToString();

        void execut();
    }
}
