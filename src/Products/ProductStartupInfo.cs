/*
 * Wraps an optional rejection reason for product startup. A null or empty reason means the product
 * may start. Any other text means it may not, and that text is returned both as the reason and
 * from ToString.
 */
using torneTec.SessionManagerInterfaces;

namespace torneTec.Engineering.Utilities.InstallBuilder.SessionManagerPlugin.Products
{
    internal class ProductStartupInfo : IProductStartupInfo
    {
        private readonly string startupRejectionReason;

        public ProductStartupInfo(string startupRejectionReason)
        {
            this.startupRejectionReason = startupRejectionReason;
        }

        #region Implementation of IProductStartupInfo

        public bool CanStart
        {
            // GenericProduct passes string.Empty here, so its startup info always allows starting.
            get { return string.IsNullOrEmpty(startupRejectionReason); }
        }

        public string StartupRejectionReason
        {
            get { return startupRejectionReason; }
        }

        #endregion

        public override string ToString()
        {
            return startupRejectionReason;
        }
    }
}
