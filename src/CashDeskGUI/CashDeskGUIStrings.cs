/*
 * Looks up localized strings by numeric id through one ResourceManager, built in the static
 * constructor over a named resource set in the executing assembly.
 */
using System.Resources;
using System.Reflection;

namespace QuaneRen.MP2003.CashDesk.CashDeskGUI
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    class CashDeskGUIStrings
    {
        private static System.Resources.ResourceManager LocRM;
        static CashDeskGUIStrings()
        {
            string ManifestResourceManager = "QuaneRen.MP2003.CashDesk.CashDeskStrings";
            LocRM = new System.Resources.ResourceManager(ManifestResourceManager, Assembly.GetExecutingAssembly());
        }

        public static string GetString(int msg)
        {
            // The id is turned into its decimal text, so id 1054 reads the key "1054".
            return LocRM.GetString(msg.ToString());
        }
    }
}
