namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender for the AdRequest built.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Gender is Male.
        /// </summary>
        Male,

        /// <summary>
        /// Gender is Female.
        /// </summary>
        Female
    }
}
