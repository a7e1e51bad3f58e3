// Stands in for Xamarin.Forms.Platform.Android.FormsAppCompatActivity: the activity that runs a Forms
// application (start on the first OnStart, sleep on OnPause, resume on a later OnResume) and hands the back
// button to its pages.
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        Application application;
        bool started;
        bool paused;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        public override void OnBackPressed()
        {
            if (!Platform.SendBackButtonPressed())
            {
                base.OnBackPressed();
            }
        }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Platform.Attach(application);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started && application != null)
            {
                started = true;
                application.SendStart();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            paused = true;
            application?.SendSleep();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (paused)
            {
                paused = false;
                application?.SendResume();
            }
        }
    }
}
