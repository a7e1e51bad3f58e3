using Android.App;
using Android.Content;
using Android.OS;
using DALNONO.Mobile.Interfaces;

namespace DALNONO.Mobile.Droid.Services
{
    /// <summary>
    /// A short buzz of the vibrator; Android has no separate success, warning and error feedback.
    /// </summary>
    public class HapticFeedback : IHapticFeedback
    {
        public void TichVebration() => (Application.Context.GetSystemService(Context.VibratorService) as Vibrator)?.Vibrate(50);

        public void FeedbackGeneratorAction(FeedbackGeneratorActionCompleting feedbackGeneratorActionCompleting) => TichVebration();
    }
}
