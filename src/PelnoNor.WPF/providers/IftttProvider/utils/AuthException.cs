using System;

namespace PelnoNor.WPF.providers.IftttProvider.utils
{
    /// <summary>
    /// A sign-in or token refresh that the relay refused or that could not reach it; the message
    /// is shown to the user as it is.
    /// </summary>
    public class AuthException : Exception
    {
        public AuthException(string message) : base(message)
        {
        }

        public AuthException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
