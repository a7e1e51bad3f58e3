/*
 * Exception with no message or extra data, thrown for permission failures.
 */
using System;

namespace DALNONO.Mobile.ViewModels.FaultReport
{
    public class PermissionsException : Exception
    {
        public PermissionsException()
        {
        }
    }
}
