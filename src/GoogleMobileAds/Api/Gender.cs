namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The user's gender. See <see cref="GoogleMobileAds.Api.AdRequest.Builder.SetGender"/>.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown, // Default gender value.

        /// <summary>
        /// Gender is male.
        /// </summary>
        Male,

        /// <summary>
        /// Gender is female.
        /// </summary>
        Female,
    }
}
