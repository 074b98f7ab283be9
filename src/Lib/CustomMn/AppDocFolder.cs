namespace QuateVik.Lib.CustomMn
{
    /// <summary>
    /// Set file path to Docunmet Folders uses for this app
    /// </summary>
    public class AppDocFolder : AppFolder 
    {
        /// <summary>
        /// Create file path to Docunmet Folders uses for this app
        /// </summary>
        public AppDocFolder()
        {
        }

        /// <summary>
        /// One instance, created once and shared by every AppDocFolder.
        /// </summary>
        private static readonly MNConstraint mnConstraint = new MNConstraint();
    }
}
