/*
 * Loads the FAQ category names on first appearance and exposes them as list items whose title and
 * id are both the category name. The load runs off the UI thread, and Categories is assigned on
 * the main thread. Tapping an item resolves the category page, pushes it, and then loads that
 * category's questions into the page's view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.Views.Faq;
using Xamarin.Forms;

namespace DALNONO.Mobile.ViewModels.Faq
{
  public class FaqViewModel : ViewModelBase
  {
    private readonly FaqService _faqService;

    public IList<CustomItemViewModel> Categories
    {
      get
      {
        return categories;
      }
      set
      {
        if (Equals(Categories, value))
          return;

        categories = value;
        RaisePropertyChanged(nameof(Categories));
      }
    }

    public string TopIcon
    {
      get
      {
        return topIcon;
      }
      set
      {
        if (string.Equals(topIcon, value, StringComparison.Ordinal))
          return;

        topIcon = value;
        RaisePropertyChanged(nameof(TopIcon));
      }
    }

    private IList<CustomItemViewModel> categories = new List<CustomItemViewModel>();
    private string topIcon = "icon_faq.png";

    public FaqViewModel(FaqService faqService)
    {
      _faqService = faqService;
    }

    public override void FirstAppear()
    {
      base.FirstAppear();

      // The task is not awaited, so FirstAppear returns at once; errors are handled inside
      // LoadDataAsync.
      Task.Run(async () =>
      {
        await LoadDataAsync();
      });
    }

    public async Task LoadDataAsync()
    {
      try
      {
        IEnumerable<string> cats = await _faqService.GetCategoriesAsync();
        List<CustomItemViewModel> newCats = new List<CustomItemViewModel>();

        foreach (string category in cats)
        {
          // Id holds the category name, so OpenItem can pass it straight to the question lookup.
          // The OpenItem getter builds a new command on each read, so each item gets its own
          // command instance.
          var vm = new CustomItemViewModel
          {
            Title = category,
            Id = category,
            OpenItem = OpenItem
          };
          newCats.Add(vm);
        }
        

        Device.BeginInvokeOnMainThread(() =>
        {
          Categories = newCats;
        });
      }
      catch (Exception e)
      {
        await ExceptionHelper.HandleAsync(e, "Error loading categories in FaqViewModel");
      }
    }

    public ICommand OpenItem
    {
      get
      {
        return new Command<object>((arg) =>
        {
          CustomItemViewModel item = arg as CustomItemViewModel;
          if (item != null)
          {
            Device.BeginInvokeOnMainThread(async () =>
            {
              var questionsPage = Resolver.Resolve<FaqCategoryView>();
              // The view model comes from the page's BindingContext. The page is pushed before
              // LoadData runs, so it appears first and fills in once the questions arrive.
              var viewModel = questionsPage.BindingContext as FaqCategoryViewModel;

              await Navigation.PushAsync(questionsPage);
              await viewModel.LoadData(item.Id);
            });
          }
        });
      }
    }
  }
}
