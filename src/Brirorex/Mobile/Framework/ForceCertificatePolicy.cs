/*
 * A certificate policy for the ICertificatePolicy hook. It accepts a certificate only when the
 * reported problem code is zero, meaning no problem was found.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Brirorex.Mobile.Framework
{
    public class ForceCertificatePolicy : ICertificatePolicy
    {
        #region ICertificatePolicy Members

        public bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            return certificateProblem == 0;
        }

        #endregion
    }
}
