/*
 * Drives the parking landing page. On first appearance it loads its title, description and three
 * menu captions from TextService, with built-in defaults, and builds a menu whose items are bound
 * to the register, pay and subscriptions commands. Register and pay first check for internet
 * access and then open external links. Pay on iOS tries a custom app URL scheme before a
 * configured store link, while Android opens its configured link directly. The remaining commands
 * push other parking views resolved through Resolver. A loading dialog is shown while the texts
 * load.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using DALNONO.Mobile.Contracts;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.UI.Dialogs;
using DALNONO.Mobile.Views.Parking;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Parking
{
    public class ParkingViewModel : ViewModelBase
    {
        private readonly TextService _textService;
        private readonly DALNONO.Mobile.Core.Services.IFindParking findParking;
        /// <summary>
        /// Created by the Loading call at the start of FirstAppear and hidden at its end.
        /// </summary>
        private IProgressDialog progressDialog;
        

        /// <summary>
        /// Replaced as a whole list rather than changed in place, so the MenuItems setter is what
        /// tells the view to refresh.
        /// </summary>
        IList<CustomItemViewModel> menuItems = new List<CustomItemViewModel>();

        public ParkingViewModel(

            TextService textService,
            DALNONO.Mobile.Core.Services.IFindParking findParking
        )
           : base()
        {
            _textService = textService;
            this.findParking = findParking;
        }

        public IList<CustomItemViewModel> MenuItems
        {
            get => menuItems;
            set
            {
                // List<T> does not override Equals, so this compares references and any newly
                // built list always raises a change notification.
                if (Equals(MenuItems, value))
                    return;

                menuItems = value;
                NotifyPropertyChanged();
            }
        }
        string firstSelectOption;
        public string FirstSelectOption
        {
            get => firstSelectOption;
            set
            {
                if (string.Equals(firstSelectOption, value, StringComparison.Ordinal))
                    return;

                firstSelectOption = value;
                NotifyPropertyChanged();
            }
        }
        string secondSelectOption;
        public string SecondSelectOption
        {
            get => secondSelectOption;
            set
            {
                if (string.Equals(secondSelectOption, value, StringComparison.Ordinal))
                    return;

                secondSelectOption = value;
                NotifyPropertyChanged();
            }
        }
        string thirdSelectOption;
        public string ThirdSelectOption
        {
            get => thirdSelectOption;
            set
            {
                if (string.Equals(thirdSelectOption, value, StringComparison.Ordinal))
                    return;

                thirdSelectOption = value;
                NotifyPropertyChanged();
            }
        }
        string titelText;
        public string TitelText
        {
            get => titelText;
            set
            {
                if (string.Equals(titelText, value, StringComparison.Ordinal))
                    return;

                titelText = value;
                NotifyPropertyChanged();
            }
        }
        string descriptionTextReadMore;
        public string DescriptionTextReadMore
        {
            get => descriptionTextReadMore;
            set
            {
                if (string.Equals(descriptionTextReadMore, value, StringComparison.Ordinal))
                    return;

                descriptionTextReadMore = value;
                NotifyPropertyChanged();
            }
        }
        string myScubscriptionParamter;
        public string MyScubscriptionParamter
        {
            get => myScubscriptionParamter;
            set
            {
                if (string.Equals(myScubscriptionParamter, value, StringComparison.Ordinal))
                    return;

                myScubscriptionParamter = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The *_KEY constants are TextService lookup keys. The URL constants are the defaults used
        /// when no text is stored for a key.
        /// </summary>
        const string PAYLINKIOS_KEY = "Parking_PayLink_Store_Ios";
        const string PAYLINKANDROID_KEY = "Parking_PayLink_Store_Android";
        const string MYSUBSCRIPTION = "https://mysub.example/";
        const string MYSUBSCRIPTIONIOS_KEY = "Parking_My_Subscription_Ios";
        const string MYSUBSCRIPTIONANDROID_KEY = "Parking_My_Subscription_Android";
        const string APPSTORE_PARKING = "https://apps.apple.com/se/app/parkster/id533140250?l=en";
        const string PLAYSTORE_PARKING = "https://play.google.com/store/apps/details?id=se.parkster.client.android";
        const string PAYLINKIOS = "swappaccess://";

        /// <summary>
        /// Resolves the charging view model and pushes ElectricParkingView with it. The catch
        /// rethrows unchanged, so errors propagate exactly as if there were no try block.
        /// </summary>
        public ICommand ElectricMapCommand =>
               new Command(async () =>
               {
                   try
                   {
                       var viewModel = Resolver.Resolve<ParkingAndChargingViewModel>();
                       await Navigation.PushAsync(new ElectricParkingView(viewModel));
                       return;
                   }
                   catch (Exception)
                   {
                       throw;
                   }


               });



        /// <summary>
        /// The page is resolved from the container rather than constructed directly, so its
        /// dependencies come from Resolver.
        /// </summary>
        public ICommand InformationCommand =>
                   new Command(async () =>
                   {
                       await Navigation.PushAsync(Resolver.Resolve<ParkingInformationView>());
                   });

        public ICommand MapCommand =>
                    new Command(async () =>
                    {
                        await Navigation.PushAsync(Resolver.Resolve<FindParkingView>());
                    });

        public ICommand PayCommand =>
                     new Command(async () =>
                     {
                         try
                         {
                             // Without internet access the user sees an alert and no link is
                             // opened.
                             if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                             {
                                 await UserDialogs.Instance.AlertAsync("No Internet Connection found. Check your connection or try again.", "Whoops!");
                                 return;
                             }
                             // Device.RuntimePlatform is compared against the literal names "iOS"
                             // and "Android". Any other platform only gets the unsupported-OS
                             // alert.
                             switch (Device.RuntimePlatform)
                             {
                                 case "iOS":
                                     await OpenOnIos(PAYLINKIOS_KEY, PAYLINKIOS, APPSTORE_PARKING);
                                     break;

                                 case "Android":
                                     await OpenOnAndroid(PAYLINKANDROID_KEY, PLAYSTORE_PARKING);
                                     break;
                                 default:
                                     await UserDialogs.Instance.AlertAsync("You are using an unsupported OS! Only iOS or Android are supported");
                                     break;
                             }

                         }
                         catch (Exception ex)
                         {
                             await ExceptionHelper.HandleAsync(ex, "Sorry, something went wrong");
                         }
                     });
        /// <summary>
        /// Acts only when the command parameter is a CustomItemViewModel whose Parameter is a
        /// string, such as the third menu item built in FirstAppear. Anything else is ignored, and
        /// the browser call is started without awaiting it.
        /// </summary>
        public ICommand MySubscription =>
                   new Command((e) =>
                   {
                       if (e is CustomItemViewModel param)
                       {
                           var url = param.Parameter as string;
                           if (url != null)
                           {
                               Xamarin.Essentials.Browser.OpenAsync(url);
                           }
                       }

                   });

        public ICommand RegisterCommand =>
                      new Command(async () =>
                      {
                          try
                          {
                              if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                              {
                                  await UserDialogs.Instance.AlertAsync("No Internet Connection found. Check your connection or try again.", "Whoops!");
                                  return;
                              }
                              // The stored register URL overrides the default. An empty result
                              // leads to the "No register url found" alert, while a malformed URL
                              // throws in the Uri constructor and reaches the catch below.
                              var url = await _textService.GetStringAsync("Parking_RegisterUrl", "https://www.swappaccess.com/register/with/partner", false, false);
                              if (!string.IsNullOrEmpty(url))
                              {
                                  await Launcher.OpenAsync(new Uri(url));
                                  return;
                              }
                              await UserDialogs.Instance.AlertAsync("No register url found, please try again later.", "Whoops!");

                          }
                          catch (Exception ex)
                          {
                              await ExceptionHelper.HandleAsync(ex, "Sorry, something went wrong");
                          }
                      });

        async Task OpenOnIos(string key, string backup, string alternative)
        {
            var phoneFeatureService = Resolver.Resolve<IIPhoneFeatureService>();
            if (phoneFeatureService.CanOpenUrl(backup))
            {
                await Launcher.OpenAsync(new Uri(backup));
            }
            else
            {
                var text = await _textService.GetStringAsync(key, alternative, false, false);
                // If the lookup returns an empty string, nothing is opened and no message is
                // shown.
                if (!string.IsNullOrEmpty(text))
                {
                    await Launcher.OpenAsync(new Uri(text));
                }
            }
        }

        /// <summary>
        /// Android has no scheme check. It always opens the stored link for the key, or the Play
        /// Store default when none is stored.
        /// </summary>
        async Task OpenOnAndroid(string key, string alternativ)
        {
            var text = await _textService.GetStringAsync(key, alternativ, false, false);
            if (!string.IsNullOrEmpty(text))
            {
                await Launcher.OpenAsync(new Uri(text));
            }
        }

        /// <summary>
        /// As an async void override, FirstAppear returns to its caller at the first await, and the
        /// texts then load one after another. Errors here are not caught by any command handler.
        /// </summary>
        public async override void FirstAppear()
        {
            base.FirstAppear();
            progressDialog = UserDialogs.Instance.Loading();
            TitelText = await _textService.GetStringAsync("Parking_Title_Text", "First time parking?", false, false);
            DescriptionTextReadMore = await _textService.GetStringAsync("Parking_Description_Text", "To park on Examplecorp's parking ground you need a parking certificate and valid payment through SwappAccess.", false, false);
            FirstSelectOption = await _textService.GetStringAsync("Parking_First_Select_Option", "Register account for payment", false, false);
            SecondSelectOption = await _textService.GetStringAsync("Parking_Second_Select_Option", "Pay for parking and electricity", false, false);
            ThirdSelectOption = await _textService.GetStringAsync("Parking_Third_Select_Option", "My Subscriptions", false, false);
            // Only Android uses the Android subscription key. iOS and every other platform use the
            // iOS key, and both default to the same subscriptions URL.
            if (Device.RuntimePlatform == "Android")
            {
                MyScubscriptionParamter = await _textService.GetStringAsync(MYSUBSCRIPTIONANDROID_KEY, MYSUBSCRIPTION, false, false);
            }
            else
            {
                MyScubscriptionParamter = await _textService.GetStringAsync(MYSUBSCRIPTIONIOS_KEY, MYSUBSCRIPTION, false, false);
            }
            // The menu order is fixed: register, pay, then subscriptions. The third item carries
            // the subscription URL as its Parameter for MySubscription to open.
            var menuModels = new List<CustomItemViewModel>()
            {
                new CustomItemViewModel()
                {
                    Title = FirstSelectOption,
                    OpenItem = RegisterCommand
                },
               new CustomItemViewModel()
                {
                   Title = SecondSelectOption,
                   OpenItem = PayCommand
               },
                new CustomItemViewModel()
                {  Title = ThirdSelectOption,
                OpenItem = MySubscription,
                Parameter = myScubscriptionParamter
                }
            };

            // The bound list is assigned on the main thread because the view observes MenuItems.
            Device.BeginInvokeOnMainThread(() =>
            {
                MenuItems = menuModels;
            });
            // Hide is called once the menu assignment has been queued, which can be before it has
            // run on the main thread.
            progressDialog.Hide();
        }
    }
}
