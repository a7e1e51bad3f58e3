// Stands in for Acr.UserDialogs' IProgressDialog.
using System;

namespace Acr.UserDialogs
{
    /// <summary>
    /// A loading dialog that can be shown and hidden again; disposing hides it.
    /// </summary>
    public interface IProgressDialog : IDisposable
    {
        bool IsShowing { get; }

        void Show();

        void Hide();
    }
}
