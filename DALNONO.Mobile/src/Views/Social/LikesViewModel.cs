/*
 * Drives a likes screen. The constructor shows a blocking loading dialog right away. OnAppear asks
 * the resolved Actions service for the likes of the item in Id and keeps only the keys whose flag
 * is true. It then closes the dialog after a short delay, or, if the list is still empty three
 * seconds after the reply, closes it and shows the empty-state label. Id must be set before
 * OnAppear runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Social
{
    public class LikesViewModel : ViewModelBase
    {
        string _id = string.Empty;
        IProgressDialog progress;
        List<string> _likes;
        List<IdStoreUser> _idStoreUsers;
        bool _noLikesLabelIsVisible;

        public string Id {
            get => _id;
            set {
                if (String.Equals(_id, value, StringComparison.Ordinal)) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public LikesViewModel() : base(null)
        {
            // The dialog is shown from construction, so it stays up until the fetch callback in
            // OnAppear disposes it.
            progress = UserDialogs.Instance.Loading("Loading", null, null, false, MaskType.Black);
            progress.Show();
        }

        public List<string> Likes {
            get => _likes;
            set {
                // The check compares references, so reassigning the same list instance after
                // changing it raises no change notification.
                if (Object.Equals(Likes, value)) return;
                _likes = value;
                OnPropertyChanged(nameof(Likes));
            }
        }

        public List<IdStoreUser> IdStoreUser {
            get => _idStoreUsers;
            set {
                if (Object.Equals(IdStoreUser, value)) return;
                _idStoreUsers = value;
                OnPropertyChanged(nameof(IdStoreUser));
            }
        }

        public bool NoLikesLabelIsVisible {
            get => _noLikesLabelIsVisible;
            set {
                if (_noLikesLabelIsVisible == value) return;
                _noLikesLabelIsVisible = value;
                OnPropertyChanged(nameof(NoLikesLabelIsVisible));
            }
        }

        public void OnAppear() {
            Resolver.Resolve<Actions>().FetchLikesForUpdates(
                Id,
                new Action<Dictionary<string, bool>>(
                    (data) => {
                        // Null data leaves Likes as it was; for example, {a: true, b: false}
                        // yields ["a"].
                        if (data != null) {
                            this.Likes = 
                            (
                                from d in data where d.Value select d.Key
                            ).ToList();
                        }

                        if (Likes != null && Likes.Count > 0) {
                            NoLikesLabelIsVisible = false;

                            // The 200 ms delay and the switch to the main thread apply only when
                            // likes were found.
                            Task.Delay(200).ContinueWith(arg => {
                                Device.BeginInvokeOnMainThread(() => progress.Dispose());
                            });
                        }

                        // This check always runs, but it acts only if Likes is still null or empty
                        // when it fires on the main thread.
                        Task.Delay(3000).ContinueWith(arg => {
                            Device.BeginInvokeOnMainThread(() => {
                                if (Likes == null || Likes.Count == 0) {
                                    progress.Dispose();
                                    NoLikesLabelIsVisible = true;
                                }
                            });
                        });
                    }
                )
            );
        }
    }
}
