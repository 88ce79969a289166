namespace VALNEVIK.AccountRight.API.Core.Domain.Validation
{
    /// <summary>
    /// Builds the model-state keys of members in a JSON body.
    /// </summary>
    public static class JSonPath
    {
        /// <summary>
        /// Combines a prefix and a member name into a key such as Prefix.Lines[2].
        /// </summary>
        /// <param name="prefix">The key of the containing object; may be empty.</param>
        /// <param name="name">The member name.</param>
        /// <returns>prefix.name, or name alone when the prefix is empty.</returns>
        public static string PathCombine(string prefix, string name)
        {
            return string.IsNullOrEmpty(prefix) ? name : prefix + "." + name;
        }
    }
}
