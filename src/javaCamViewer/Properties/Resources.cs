/*
 * Gives access to the assembly's embedded resources through one ResourceManager for the
 * Properties.Resources base name.
 */
using System.Resources;

namespace javaCamViewer.Properties
{
    /// <summary>
    /// The program's resources in Resources.resx, such as config_default.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first read and reused afterwards.
                if (resourceManager == null)
                    resourceManager = new ResourceManager("javaCamViewer.Properties.Resources", typeof(Resources).Assembly);
                return resourceManager;
            }
        }
    }
}
