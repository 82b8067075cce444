namespace torneTec.SessionManager
{
    /// <summary>
    /// A function of the manager that is not available: what, why and what to do about it.
    /// </summary>
    public class RestrictionItem
    {
        public RestrictionItem(string restriction, string reason, string solution)
        {
            this.Restriction = restriction;
            this.Reason = reason;
            this.Solution = solution;
        }

        public string Restriction { get; }

        public string Reason { get; }

        public string Solution { get; }

        public override string ToString()
        {
            return this.Restriction + " " + this.Reason + " " + this.Solution;
        }
    }
}
