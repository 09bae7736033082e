using System.Resources;

namespace Vector.ODXStudio.Helpers
{
    /// <summary>
    /// Gives the texts of the user interface from the string resource Localizer.resx.
    /// </summary>
    public class Localizer
    {
        #region Member

        private static readonly Localizer mInstance = new Localizer();

        private readonly ResourceManager mResources = new ResourceManager(typeof(Localizer));

        #endregion

        #region Instance

        /// <summary>
        /// Returns the shared instance
        /// </summary>
        public static Localizer Instance()
        {
            return mInstance;
        }

        #endregion

        /// <summary>
        /// Returns the text of a key.
        /// </summary>
        /// <param name="key">The resource key, e.g. msg_ErrorDuringDirCreation</param>
        /// <param name="returnKeyIfMissing">if set to <c>true</c> a key without text gives the key itself, else null.</param>
        public string GetLanguageString(string key, bool returnKeyIfMissing)
        {
            string text = mResources.GetString(key);
            return text == null && returnKeyIfMissing ? key : text;
        }
    }
}
