/*
 * Backs the screen for writing a new social update or editing an existing one, holding its text,
 * one attached image or video, and the chosen share group and recipients. The store subscription
 * fills in the author's id, name and which share groups are offered from the first signed-in user
 * it sees. When Id is set, AppearingWithoutViewTracking loads that update instead and hides
 * recipient selection. Media commands hand a file path to UploadFile, which converts the file,
 * uploads it through Actions and stores the returned download URL in SelectedImage or
 * SelectedVideo. Setters re-raise change notifications for every derived value, so publish state,
 * labels and commands follow the text, media and recipients.
 */
using Acr.UserDialogs;
using DALNONO.Mobile.Commands;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Controls.FormsVideoLibrary;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.Interfaces;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.UI.Dialogs;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using TinyXamarinFirebase.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using static DefaultData.DefaultTexts;

namespace DALNONO.Mobile.ViewModels.Social
{
    public class CreateAndEditUpdateViewModel : ViewModelBase
    {
        /// <summary>
        /// One loading dialog is created per view model and reused by every upload, so overlapping
        /// uploads share a single indicator.
        /// </summary>
        private readonly IProgressDialog progress;
        private bool _CurrentState;

        /// <summary>
        /// Latches after the first non-null user so that later store emissions cannot overwrite the
        /// author details or visibility flags.
        /// </summary>
        private bool hasSetState;

        private string updateMainText;
        private readonly IMediaConverter videoConverter;
        private string id;
        private string shareWithLabel = "+ Add people to share with";
        private bool yourTeamIsVisible = true;
        private bool allIsVisible = true;
        private LayoutState currentStateLoading;
        private string accordionFirstTitle = PeersTeam_First_Title_ShereTo;
        private string accordionSecoundTitle = PeersTeam_Secound_Title_ShereTo.ToUpper();
        private string accordionContentTitle = Peers_CONTENT_ShereTo;
        private string userId;
        private List<string> shareToUserList = new List<string>();
        private List<string> disabledUserList = new List<string>();
        /// <summary>
        /// Keeps each share group's last confirmed recipient list under a key built from the group,
        /// so switching groups does not lose earlier selections.
        /// </summary>
        private Dictionary<string, List<string>> shareToUserListChoose = new Dictionary<string, List<string>>();
        private ShareToGroup shareTo = ShareToGroup.Peers;
        private Update currentUpdate;
        private IActions actions;
        private string selectedImage;
        private string userName;
        private VideoSource selectedVideo;
        private bool selectUsersVisible;
        private bool buttonListViewIsVisible = true;
        private bool attachCloseBtnIsVisible = true;
        private Action shakingElement;

        public CreateAndEditUpdateViewModel(IActions actions, IMediaConverter mediaConverter, IStore store, IDialogBuilder dialogBuilder) : base(dialogBuilder)
        {
            Actions = actions;
            videoConverter = mediaConverter;
            progress = dialogBuilder.CreateLoadingDialog();
            // The callback may run many times as the store changes, but only its first run with a
            // non-null user has any effect.
            store.Subscribe(state => state.FirebaseUser, user =>
            {
                if (!hasSetState && user != null)
                {
                    hasSetState = true;
                    this.UserId = user.IdStoreObjectId;
                    this.YourTeamIsVisible = user.IsManager;
                    this.AllIsVisible = user.IsGrandParent;
                    // Looks the display name up in the app state by user id; if the id is missing
                    // or has no name, a fixed fallback name is used, so initials are never built
                    // from null.
                    this.UserName = Resolver.Resolve<AppState>().UserNames.FirstOrDefault(u => u.Key == this.UserId).Value?.Name ?? "Contoso fellow";
                    // Recipient picking is offered only when composing a new update (no Id) and
                    // the user is a manager or grand parent.
                    this.SelectUsersVisible = string.IsNullOrEmpty(Id) && (user.IsManager || user.IsGrandParent);
                }
            });

            TrackingHelper.TrackViewEvent("compose update");
        }

        public string ShareWithLabel { get => shareWithLabel; set => Set(ref shareWithLabel, value); }
        public string Id
        {
            get => id;
            set
            {
                if (string.Equals(id, value, StringComparison.Ordinal))
                {
                    return;
                }

                id = value;
                TriggerChanged(nameof(SharingWithIsVisible));
                OnPropertyChanged();
            }
        }
        public bool YourTeamIsVisible { get => yourTeamIsVisible; set => Set(ref yourTeamIsVisible, value); }
        public bool AllIsVisible { get => allIsVisible; set => Set(ref allIsVisible, value); }
        /// <summary>
        /// Mirrors the flag onto the layout state: true shows Success and false shows Empty, and
        /// the loading state changes only when the flag actually changes.
        /// </summary>
        public bool CurrentState { get => _CurrentState; set { if (_CurrentState == value) return; _CurrentState = value; OnPropertyChanged(); CurrentStateLoading = value ? LayoutState.Success : LayoutState.Empty; } }
        public string AccordionFirstTitle { get => accordionFirstTitle; set => Set(ref accordionFirstTitle, value); }
        public string AccordionSecoundTitle { get => accordionSecoundTitle; set => Set(ref accordionSecoundTitle, value); }
        public string AccordionContentTitle { get => accordionContentTitle; set => Set(ref accordionContentTitle, value); }
        public LayoutState CurrentStateLoading { get => currentStateLoading; set => Set(ref currentStateLoading, value); }
        public List<string> ShareToUserList
        {
            get => shareToUserList;
            set
            {
                // The comparison is by reference, so mutating the current list in place raises no
                // notifications; only assigning a new list updates the count, publish state and
                // commands.
                if (Equals(shareToUserList, value))
                {
                    return;
                }

                shareToUserList = value;
                TriggerChanged(nameof(SharingWithAmount));
                TriggerChanged(nameof(OkRecipientsViewCommnad));
                TriggerChanged(nameof(IsEnabledToPublish));
                TriggerChanged(nameof(SubmitUpdate));
                OnPropertyChanged();
            }
        }
        public List<string> DisabledUserList { get => disabledUserList; set => Set(ref disabledUserList, value); }
        public Dictionary<string, List<string>> ShareToUserListChoose
        {
            get => shareToUserListChoose;
            set
            {
                if (Equals(shareToUserListChoose, value))
                {
                    return;
                }

                shareToUserListChoose = value;
                TriggerChanged(nameof(OkRecipientsViewCommnad));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The support text is shown for every group except Peers.
        /// </summary>
        public bool SupportTextIsVisible => !(ShareTo == ShareToGroup.Peers);
        public string UserId { get => userId; set => Set(ref userId, value); }
        public ShareToGroup ShareTo
        {
            get => shareTo;
            set
            {
                if (shareTo == value)
                {
                    return;
                }

                shareTo = value;
                TriggerChanged(nameof(SupportTextIsVisible));
                TriggerChanged(nameof(OkRecipientsViewCommnad));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Counts the current recipient list, so it is 0 until users are chosen.
        /// </summary>
        public int SharingWithAmount => ShareToUserList.Count;
        public string UpdateMainText
        {
            get => updateMainText; 
            set
            {
                if (string.Equals(updateMainText, value, StringComparison.Ordinal))
                {
                    return;
                }

                updateMainText = value;
                OnPropertyChanged();

                TriggerChanged(nameof(IsEnabledToPublish));
                TriggerChanged(nameof(SubmitUpdate));
            }
        }

        public Update CurrentUpdate { get => currentUpdate; set => Set(ref currentUpdate, value); }
        public IActions Actions { get => actions; set => Set(ref actions, value); }
        /// <summary>
        /// Keeps the first letter of each word, treating spaces and hyphens as breaks, and drops a
        /// trailing suffix such as Jr, Sr or III. For example, "mary-jane watson jr." becomes
        /// "MJW". An empty or null name gives an empty string.
        /// </summary>
        public string CommentatorNameInitials => Regex.Replace(string.IsNullOrEmpty(UserName) ? "" : UserName, @"(?i)(?:^|\s|-)+([^\s-])[^\s-]*(?:(?:\s+)(?:the\s+)?(?:jr|sr|II|2nd|III|3rd|IV|4th)\.?$)?", "$1").ToUpper();
        public string SelectedImage
        {
            get => selectedImage;
            set
            {
                if (string.Equals(selectedImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                selectedImage = value;
                TriggerChanged(nameof(ImageOrVideoIsTaken));
                TriggerChanged(nameof(IsEnabledToPublish));
                TriggerChanged(nameof(SubmitUpdate));
                OnPropertyChanged();
            }
        }
        public string UserName
        {
            get => userName;
            set
            {
                if (string.Equals(userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                userName = value;
                TriggerChanged(nameof(CommentatorNameInitials));
                OnPropertyChanged();
            }
        }
        public VideoSource SelectedVideo
        {
            get => selectedVideo;
            set
            {
                if (Equals(selectedVideo, value))
                {
                    return;
                }

                selectedVideo = value;
                TriggerChanged(nameof(ShowVideoPlayer));
                TriggerChanged(nameof(ImageOrVideoIsTaken));
                TriggerChanged(nameof(IsEnabledToPublish));
                TriggerChanged(nameof(SubmitUpdate));
                OnPropertyChanged();
            }
        }
        public bool ShowVideoPlayer => SelectedVideo != null;
        /// <summary>
        /// Recipient sharing is shown only for a new update; once Id has a value it hides, which is
        /// why the Id setter re-raises this property.
        /// </summary>
        public bool SharingWithIsVisible => string.IsNullOrEmpty(Id);

        /// <summary>
        /// The &amp;&amp; binds tighter than ||, so this reads as "has recipients, and has either
        /// non-whitespace text or media". With no recipients it is always false, however much text
        /// or media there is.
        /// An edited update keeps its recipients, so it needs none chosen.
        /// </summary>
        public bool IsEnabledToPublish => !string.IsNullOrWhiteSpace(UpdateMainText) && (ShareToUserList.Any() || CurrentUpdate != null) || (ImageOrVideoIsTaken && (ShareToUserList.Any() || CurrentUpdate != null));

        /// <summary>
        /// True when there is a non-empty image URL or any video source; both must be cleared for
        /// it to become false.
        /// </summary>
        public bool ImageOrVideoIsTaken
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedImage) && SelectedVideo == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool SelectUsersVisible { get => selectUsersVisible; set => Set(ref selectUsersVisible, value); }
        public bool ButtonListViewIsVisible
        {
            get => buttonListViewIsVisible;
            set
            {
                if (buttonListViewIsVisible == value)
                {
                    return;
                }

                buttonListViewIsVisible = value;
                TriggerChanged(nameof(AttachCloseIcoen));
                TriggerChanged(nameof(HideBtnList));
                OnPropertyChanged();
            }
        }
        public bool AttachCloseBtnIsVisible
        {
            get => attachCloseBtnIsVisible;
            set
            {
                if (attachCloseBtnIsVisible == value)
                {
                    return;
                }

                attachCloseBtnIsVisible = value;
                TriggerChanged(nameof(HideBtnList));
                OnPropertyChanged();
            }
        }
        public Action ShakingElement { get => shakingElement; set => Set(ref shakingElement, value); }

        /// <summary>
        /// Each read builds a new command from the current state, so re-raising SubmitUpdate in the
        /// setters makes bindings pick up a fresh instance.
        /// </summary>
        public ICommand SubmitUpdate => new PostUpdateCommand(this, Resolver.Resolve<UpdatesClient>(),Resolver.Resolve<AppState>());
        public ICommand TakePictureCommand => new Command(async () =>
        {
            try
            {
                // AskPermission only checks that the camera and photo capture are supported; when
                // they are not, the command does nothing and shows no message.
                if (AskPermission(false, false))
                {
                    var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions());

                    // A cancelled capture gives a null file, and UploadFile returns at once on a
                    // null path.
                    UploadFile(file?.Path, false);
                }
            }
            catch (MediaPermissionException exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Permissions to camera is needed to take picture");
            }
            catch (Exception exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Could not take picture");
            }
        });
        public ICommand PickPictureCommand => new Command(async () =>
        {
            try
            {
                // A cancelled pick gives null, so nothing is uploaded; a device without picking
                // support is caught below and leaves the screen unchanged.
                var pickedPhotos = await MediaPicker.PickPhotoAsync();
                UploadFile(pickedPhotos?.FullPath, false);
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (PermissionException exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Permissions to camera is needed to pick picture");
            }
            catch (Exception exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Could not take picture");
            }
        });
        public ICommand TakeVideoCommand => new Command(async () =>
        {
            try
            {
                var video = await MediaPicker.CaptureVideoAsync();
                
                UploadFile(video?.FullPath, true);
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (PermissionException exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Permissions to camera is needed to take video");
            }
            catch (Exception exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Could not take video");
            }
        });
        public ICommand PickVideoCommand => new Command(async () =>
        {
            try
            {
                // Called with video and pick both true, so it needs a camera plus video picking
                // support before the picker opens.
                if (AskPermission(true, true))
                {
                    var pickedVideos = await CrossMedia.Current.PickVideoAsync();

                    UploadFile(pickedVideos?.Path, true);
                }
            }
            catch (MediaPermissionException exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Permissions is needed to pick video");
            }
            catch (Exception exception)
            {
                await ExceptionHelper.HandleAsync(exception, "Could not take video");
            }
        });


        public ICommand SelectRecipiantsCommand => new SelectRecipiantsCommand(this);
        public ICommand Close => new Command(async () =>
        {
            await Navigation.PopModalAsync();
        });
        public ICommand Ok => new Command(async () =>
        {
            await Navigation.PopModalAsync();
        });
        /// <summary>
        /// Clearing both sources makes ImageOrVideoIsTaken false, and IsEnabledToPublish then
        /// depends only on the text and recipients.
        /// </summary>
        public ICommand RemoveMediaCommand => new Command(() =>
        {
            SelectedImage = null;
            SelectedVideo = null;

            TriggerChanged("ImageOrVideoIsTaken");
            TriggerChanged("ShowVideoPlayer");
        });
        /// <summary>
        /// While the editor has focus the attachment button list is hidden and the attach/close
        /// toggle is shown.
        /// </summary>
        public ICommand EditoFocusedCommmand => new Command(() =>
        {
            ButtonListViewIsVisible = false;
            AttachCloseBtnIsVisible = true;
        });
        public ICommand EditoFocusedUnfocused => new Command(() =>
        {
            ButtonListViewIsVisible = true;
            AttachCloseBtnIsVisible = true;
        });

        /// <summary>
        /// Shows one of two glyph code points depending on whether the button list is open, which
        /// is why the ButtonListViewIsVisible setter re-raises this property.
        /// </summary>
        public char AttachCloseIcoen => ButtonListViewIsVisible ? '\uE5CD' : '\uE226';
        /// <summary>
        /// The first tap after a focus change only clears AttachCloseBtnIsVisible; later taps
        /// toggle the list. Example: after focus, list false and attach true, a tap sets attach
        /// false; the next tap turns the list to true.
        /// </summary>
        public ICommand HideBtnList => new Command(() =>
        {
            if (!AttachCloseBtnIsVisible)
            {
                ButtonListViewIsVisible = !ButtonListViewIsVisible;
            }

            AttachCloseBtnIsVisible = false;
        });

        /// <summary>
        /// Confirms the recipient picker: the label shows the group name and count, for example
        /// "Team (3 selected)", and the current list is stored for that group before the modal
        /// closes.
        /// </summary>
        public ICommand OkRecipientsViewCommnad => new Command(() =>
        {
            ShareWithLabel = $"{ShareTo} ({SharingWithAmount} selected)";
            // The key is "share" followed by the enum's numeric value, so each group keeps one
            // entry that is replaced on every confirm.
            ShareToUserListChoose[$"share{(int)ShareTo}"] = ShareToUserList;
            Navigation.PopModalAsync();
        });

        /// <summary>
        /// Only a ShareToGroup argument is handled; any other input leaves the group and titles as
        /// they are. The group is set first, then the three accordion titles are swapped to match
        /// it.
        /// </summary>
        public ICommand SelectShareToGroupCommand => new Command(input =>
        {
            if(input is ShareToGroup ShareTopGroup)
            {
                this.ShareTo = ShareTopGroup;
                switch (ShareTopGroup)
                {
                    case ShareToGroup.All: 
                        AccordionFirstTitle = All_First_Title_ShereTo;
                        AccordionSecoundTitle = All_Secound_Title_ShereTo.ToUpper();
                        AccordionContentTitle = All_CONTENT_ShereTo;
                        break;
                    case ShareToGroup.Peers:
                        AccordionFirstTitle = PeersTeam_First_Title_ShereTo;
                        AccordionSecoundTitle = PeersTeam_Secound_Title_ShereTo.ToUpper();
                        AccordionContentTitle = Peers_CONTENT_ShereTo;
                        break;
                    case ShareToGroup.Team:
                        AccordionFirstTitle = YourTeam_First_Title_ShereTo;
                        AccordionSecoundTitle = YourTeam_Secound_Title_ShereTo.ToUpper();
                        AccordionContentTitle = YourTeam_CONTENT_ShereTo;
                        break;
                    default:
                        System.Console.WriteLine("Default case");
                        break;
                }
            }
        });

        /// <summary>
        /// Focuses the editor passed as the command parameter; an argument that is not a MyEditor
        /// is ignored.
        /// </summary>
        public ICommand FocuseEntryCommnad => new Command(myEntry =>
        {
            var entry = myEntry as MyEditor;
            entry?.Focus();
        });

        /// <summary>
        /// Runs conversion, then upload, then view model updates as nested callbacks, so the result
        /// is applied only after both steps report back. The dialog is hidden only inside the
        /// upload callback.
        /// </summary>
        private void UploadFile(string filePath, bool isVideo)
        {
            if (filePath == null)
            {
                return;
            }

            // The check stops a second upload from calling Show again on an indicator that is
            // already visible.
            if (!progress.IsShowing)
            {
                progress.Show();
            }

            videoConverter.Convert(filePath, isVideo, (outputFile, convertedAsVideo) =>
            {
                // The current tick count is used as the uploaded file's name, so uploads made at
                // different moments get different names.
                Actions.UploadUserFile(outputFile, DateTime.Now.Ticks.ToString(), convertedAsVideo, result =>
                {
                    TriggerChanged(nameof(IsEnabledToPublish));

                    // The caller's isVideo flag, not the converter's convertedAsVideo, decides
                    // whether the URL goes to the video or the image property.
                    if (isVideo)
                    {
                        SelectedVideo = VideoSource.FromUri(result.DownloadUrl);
                        TriggerChanged(nameof(ShowVideoPlayer));
                    }
                    else
                    {
                        SelectedImage = result.DownloadUrl;
                    }

                    TriggerChanged(nameof(ImageOrVideoIsTaken));

                    // After media is attached the button list is hidden so the preview has room.
                    ButtonListViewIsVisible = false;
                    progress.Hide();
                });
            });
        }

        /// <summary>
        /// Despite the name, no permission is requested: the camera must be available and the
        /// requested kind of photo or video pick or capture must be supported, otherwise it returns
        /// false.
        /// </summary>
        private bool AskPermission(bool isVideoPermission, bool pick)
        {
            bool isSupported = CrossMedia.Current.IsCameraAvailable;
            if (isVideoPermission)
            {
                isSupported &= pick ? CrossMedia.Current.IsPickVideoSupported : CrossMedia.Current.IsTakeVideoSupported;
            }
            else
            {
                isSupported &= pick ? CrossMedia.Current.IsPickPhotoSupported : CrossMedia.Current.IsTakePhotoSupported;
            }

            if(!isSupported)
            {
                return false;
            }

            return true;
        }

        public override void AppearingWithoutViewTracking()
        {
            base.AppearingWithoutViewTracking();

            // Loads the update only once, on the first appearance with an Id, since later
            // appearances find CurrentUpdate already set. It expects FetchUpdate to return an
            // update for that Id.
            if (!string.IsNullOrEmpty(Id) && CurrentUpdate == null)
            {
                // Setting CurrentUpdate lets IsEnabledToPublish pass without chosen recipients,
                // because an edited update keeps the ones it already has.
                CurrentUpdate = Actions.FetchUpdate(Id);
                UpdateMainText = CurrentUpdate.MainText;
                SelectedImage = CurrentUpdate.FirebaseImage;
                SelectedVideo = string.IsNullOrWhiteSpace(CurrentUpdate.FirebaseVideo)
                    ? null
                    : VideoSource.FromUri(CurrentUpdate.FirebaseVideo);
                SelectUsersVisible = false;

                TriggerChanged(nameof(ImageOrVideoIsTaken));
                // The stored count is reduced by one, so an update recorded with 5 recipients
                // shows "(4 recipients)", and SeenBy is shown as the share group name.
                ShareWithLabel = $"{(ShareToGroup)CurrentUpdate.SeenBy} ({CurrentUpdate.NumberOfRecipients - 1} recipients)";
            }
        }
    }
}
