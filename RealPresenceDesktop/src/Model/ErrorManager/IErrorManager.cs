using System;

namespace RealPresenceDesktop.Model.ErrorManager
{
    /// <summary>
    /// Error categories; the names are the catetory values in ErrorTable.xml.
    /// </summary>
    public enum ErrorCatetory
    {
        CallDisconnect,
        CMARegister,
        H323Register,
        SIPRegister
    }

    /// <summary>
    /// Looks up error table entries by category and name.
    /// </summary>
    public interface IErrorManager
    {
        /// <summary>
        /// Returns null when the name is not listed under the category.
        /// </summary>
        ErrorMessage CreateErrorMessage(ErrorCatetory catetory, String errorName);
    }
}
