/*
 * Drives the privacy-policy consent screen. On first appearance it loads two short summary lines
 * and the full policy text from the text service. Once Accepted is true, the accept command stores
 * completion in settings, sends a tracking event and switches to the main application. The
 * show-more command opens a web view with GDPRDetailText, which starts as a built-in default and
 * is replaced when the service returns a non-empty policy.
 */
namespace DALNONO.Mobile.ViewModels
{
    using System.Threading.Tasks;
    using System.Windows.Input;
    using DALNONO.Mobile.Core.Services;
    using DALNONO.Mobile.UI.Dialogs;
    using DefaultData;
    using DALNONO.Mobile.Views;
    using Xamarin.Forms;
    using System;

    public class GDPRViewModel : ViewModelBase
    {
        private TextService _textService;
        private string mainTextFirstLine;
        private string mainTextSecoundLine;
        private bool showAcceptButton = true;
        private bool accepted;
        private bool acceptedDisable;

        public string Header { get; } = "Our Privacy Policy";

        public string MainTextFirstLine
        {
            get => this.mainTextFirstLine;
            set
            {
                if (string.Equals(mainTextFirstLine, value))
                {
                    return;
                }

                mainTextFirstLine = value;
                OnPropertyChanged(nameof(MainTextFirstLine));
            }
        }

        public string MainTextSecoundLine
        {
            get => this.mainTextSecoundLine;
            set
            {
                if (string.Equals(mainTextSecoundLine, value))
                {
                    return;
                }

                mainTextSecoundLine = value;
                OnPropertyChanged(nameof(MainTextSecoundLine));
            }
        }

        /// <summary>
        /// A public field, not a property, so replacing it in LoadDataAsync raises no change
        /// notification and the new text is seen only when ToggleShowMore next reads it. The
        /// viewport meta prefix makes the HTML scale to the device width.
        /// </summary>
        public string GDPRDetailText = "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"><head><title>Privacy policy</title></head>" +
                                       DefaultTexts.GDPR_Information;
        
        public string AcceptText { get; } = "I have read and agree with the Privacy Policy";
        
        public bool ShowAcceptButton
        {
            get => this.showAcceptButton;
            set
            {
                if (showAcceptButton == value)
                {
                    return;
                }

                showAcceptButton = value;
                OnPropertyChanged(nameof(this.ShowAcceptButton));
            }
        }

        public bool Accepted
        {
            get => this.accepted;
            set
            {
                if (accepted == value)
                {
                    return;
                }

                accepted = value;
                // AcceptConditions is notified together with Accepted, so bindings re-read its
                // getter, which builds a new Command on each read.
                OnPropertyChanged(nameof(AcceptConditions));
                OnPropertyChanged(nameof(Accepted));
            }
        }

        public bool AcceptedDisable
        {
            get => this.acceptedDisable;
            set
            {
                if (acceptedDisable == value)
                {
                    return;
                }

                acceptedDisable = value;
                OnPropertyChanged(nameof(this.AcceptedDisable));
            }
        }

        public GDPRViewModel(TextService textService)
        {
            _textService = textService;
        }

        /// <summary>
        /// The command does nothing while Accepted is false, so pressing the button has no effect
        /// until acceptance is ticked.
        /// </summary>
        public ICommand AcceptConditions => new Command(() =>
        {
            if (Accepted)
            {
                // The completion flag is written before ShowMainApplication is called, so it is
                // already stored when the main application starts.
                Core.Helpers.Settings.GDPRCompleted = true;
                TrackingHelper.CurrentTracker.TrackAsync("GDPR", "Accepted");
                App.MainNavigator.ShowMainApplication();
            }
        });

        public ICommand ToggleShowMore => new Command(() =>
        {
            TrackingHelper.TrackViewEvent("GDPRViewModelDetail");
            var webView = Resolver.Resolve<PageWebView>();
            webView.LoadHtml(GDPRDetailText);
            // PushAsync is not awaited, so the command returns before the page is shown.
            Navigation.PushAsync(webView);
        });

        public override void FirstAppear()
        {
            base.FirstAppear();
            // The load runs on the main thread, as the bound properties it sets must, and
            // LoadDataAsync is async void, so FirstAppear returns at once.
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadDataAsync();
            });
        }

        /// <summary>
        /// The three lookups run one after another. ConfigureAwait(true) resumes each one on the
        /// captured context, so the property setters and their change events stay on the UI thread.
        /// Because the method is async void, an exception here never reaches FirstAppear.
        /// </summary>
        public async void LoadDataAsync()
        {
            MainTextFirstLine = await _textService.GetStringAsync("Settings_Privacy_Policy_Short_First_Line").ConfigureAwait(true);
            MainTextSecoundLine = await _textService.GetStringAsync("Settings_Privacy_Policy_Short_Secound_Line").ConfigureAwait(true);
            // Set once both summary lines have arrived, before the longer policy lookup starts.
            AcceptedDisable = true;

            var tmpInfo = await _textService.GetStringAsync("Settings_Privacy_Policy").ConfigureAwait(true);
            // A null or empty result keeps the current GDPRDetailText, which is the default built
            // from DefaultTexts.
            if (!string.IsNullOrEmpty(tmpInfo))
            {
                GDPRDetailText = "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"><head><title>Privacy policy</title></head>" +
                                               tmpInfo;
            }
            
        }
    }
}
