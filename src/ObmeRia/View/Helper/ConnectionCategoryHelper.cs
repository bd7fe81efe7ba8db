/*
 * Translates connection categories between the network info library's NetworkCategory, the
 * view-model VMConnectionCategory and the German labels shown in the view.
 */
namespace ObmeRia.View.Helper
{
    public class ConnectionCategoryHelper
    {
        /// <summary>
        /// Returns null for a null category and for any value other than the three listed cases, so
        /// callers must handle a missing label.
        /// </summary>
        public static string ConvertVMConnectionCategory2String(VMConnectionCategory? conncategory)
        {
            string txt = null;
            switch (conncategory)
            {
                case VMConnectionCategory.Public:
                    txt = "öffentlich";
                    break;
                case VMConnectionCategory.Private:
                    txt = "privat";
                    break;
                case VMConnectionCategory.DomainAuthenticated:
                    txt = "domain";
                    break;
                default:
                    break;
            }

            return txt;
        }

        /// <summary>
        /// NotAvailable maps to null, and so does any value not listed, because vmConnCategory
        /// starts as null and no default case changes it.
        /// </summary>
        public static VMConnectionCategory? ConvertNetworkCategory2VMConnectionCategory(Fendavel.MInfraIS2.Info.NetworkCategory connCategory)
        {
            VMConnectionCategory? vmConnCategory = null;

            switch (connCategory)
            {
                case Fendavel.MInfraIS2.Info.NetworkCategory.NotAvailable:
                    vmConnCategory = null;
                    break;
                case Fendavel.MInfraIS2.Info.NetworkCategory.Public:
                    vmConnCategory = VMConnectionCategory.Public;
                    break;
                case Fendavel.MInfraIS2.Info.NetworkCategory.Private:
                    vmConnCategory = VMConnectionCategory.Private;
                    break;
                case Fendavel.MInfraIS2.Info.NetworkCategory.DomainAuthenticated:
                    vmConnCategory = VMConnectionCategory.DomainAuthenticated;
                    break;
            }

            return vmConnCategory;
        }
    }
}
