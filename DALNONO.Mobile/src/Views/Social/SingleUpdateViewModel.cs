/*
 * Tracks the draft comment for one update: the update id, the comment text and whether sending is
 * allowed. Setting the text recomputes the enable flag, and each setter announces both itself and
 * the send command. Running the command while enabled creates the comment through the resolved
 * Actions and then clears the text, which turns sending off again.
 */
using System;
using System.Windows.Input;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.ViewModels;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Social
{
    public class SingleUpdateViewModel : ViewModelBase
    {
        private string commentText = string.Empty;
        private string id = string.Empty;
        private bool enabelSendCommentIcon;

        public SingleUpdateViewModel() : base(null)
        {
        }

        public string Id
        {
            get => id;
            set
            {
                if (string.Equals(id, value, StringComparison.Ordinal)) return;
                id = value;
                    
                // The command getter builds a new Command on every read, so announcing it makes
                // bindings fetch a fresh one.
                NotifyPropertyChanged(nameof(SendCommentCommand));
                NotifyPropertyChanged(nameof(Id));
            }
        }
        
        public bool EnabelSendCommentIcon
        {
            get => enabelSendCommentIcon;
            set
            {
                if (enabelSendCommentIcon == value) return;
                enabelSendCommentIcon = value;
                    
                NotifyPropertyChanged(nameof(SendCommentCommand));
                NotifyPropertyChanged(nameof(EnabelSendCommentIcon));
            }
        }

        public string CommentText
        {
            get => commentText;
            set
            {
                if (string.Equals(commentText, value, StringComparison.Ordinal)) return;
                commentText = value;
                    
                NotifyPropertyChanged(nameof(SendCommentCommand));
                NotifyPropertyChanged(nameof(CommentText));
                // Any non-empty text enables sending, even whitespace; null or "" disables it.
                EnabelSendCommentIcon = !string.IsNullOrEmpty(commentText);
            }
        }
        
        public ICommand SendCommentCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The Command has no CanExecute, so the flag is checked here instead.
                    if (EnabelSendCommentIcon)
                    {
                        Resolver.Resolve<Actions>().CreateComment(Id, CommentText);
                        // Going through the setter also sets the flag to false.
                        CommentText = string.Empty;
                    }
                });
            }
        }
    }
}
