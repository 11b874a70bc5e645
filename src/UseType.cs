namespace LicenseManager
{
    /// <summary>
    /// A license can have a use type, which is either internal only, a product, or a trial version.
    /// </summary>
    public enum UseType
    {
        /// <summary>
        /// Internal license.
        /// </summary>
        Internal,

        /// <summary>
        /// Product license.
        /// </summary>
        Product,

        /// <summary>
        /// Trial license.
        /// </summary>
        Trial
    }
}
