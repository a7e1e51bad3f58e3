/*
 * Provides two view models for an FAQ category page. FaqCategoryViewModel records the category
 * name, asks the FAQ service for that category's questions, wraps each one in a FaqItemViewModel
 * and replaces Questions in a single step. Each FaqItemViewModel carries a question, an answer and
 * an open flag; toggling the flag through ItemTapped re-notifies the derived colours and arrow
 * image, so an expanded row restyles itself.
 */
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace DALNONO.Mobile.ViewModels.Faq
{
  public class FaqCategoryViewModel : ViewModelBase
  {
    private readonly FaqService _faqService;

    public string Category
    {
      get
      {
        return category;
      }
      set
      {
        if (string.Equals(category, value, StringComparison.Ordinal))
          return;

        category = value;
        RaisePropertyChanged(nameof(Category));
      }
    }
    
    public ObservableCollection<FaqItemViewModel> Questions
    {
      get
      {
        return questions;
      }
      set
      {
        if (Equals(Questions, value))
          return;

        questions = value;
        RaisePropertyChanged(nameof(Questions));
      }
    }

    private string category;
    private ObservableCollection<FaqItemViewModel> questions = new ObservableCollection<FaqItemViewModel>();

    public FaqCategoryViewModel(FaqService faqService)
    {
      _faqService = faqService;

      // Category starts as an empty string rather than null.
      Category = string.Empty;
    }

    public async Task LoadData(string category)
    {
      // Category is set before the fetch, so it already holds the new name even if the fetch
      // throws.
      Category = category;

      // The using block disposes the Busy scope whether the load finishes or throws.
      using (Busy("Loading category"))
      {
        List<FAQEntity> entities = await _faqService.GetQuestionsInCategory(category);

        // Building a new collection and assigning it once raises a single Questions notification
        // instead of one notification per Add.
        ObservableCollection<FaqItemViewModel> items = new ObservableCollection<FaqItemViewModel>();
        foreach (FAQEntity entity in entities)
        {
          items.Add(new FaqItemViewModel(entity));
        }

        Questions = items;
        // HideLoading runs only on success; if the fetch throws, this call is skipped and only the
        // Busy scope's disposal runs.
        UserDialogs.Instance.HideLoading();
      }
    }
  }

  public class FaqItemViewModel : ViewModelBase
  {
    public FaqItemViewModel(FAQEntity source)
    {
      Question = source.Question;
      Answer = source.Answer;
    }

    /// <summary>
    /// These fields are static, so all items share the two image sources, which are created once.
    /// </summary>
    private static ImageSource _closedArrow = ImageSource.FromFile("Arrow_right.png");
    private static ImageSource _openArrow = ImageSource.FromFile("Arrow_down.png");

    public string Question
    {
      get
      {
        return question;
      }
      set
      {
        if (string.Equals(question, value, StringComparison.Ordinal))
          return;

        question = value;
        RaisePropertyChanged(nameof(Question));
      }
    }
    
    public string Answer
    {
      get
      {
        return answer;
      }
      set
      {
        if (string.Equals(answer, value, StringComparison.Ordinal))
          return;

        answer = value;
        RaisePropertyChanged(nameof(Answer));
      }
    }
    
    public bool IsOpen
    {
      get
      {
        return open;
      }
      set
      {
        if (open == value)
          return;

        open = value;
        // BackgroundColor, TextColor and ArrowImage have no setters, so their notifications are
        // raised here. ItemTapped is notified too, which makes bindings fetch a fresh command.
        RaisePropertyChanged(nameof(BackgroundColor));
        RaisePropertyChanged(nameof(TextColor));
        RaisePropertyChanged(nameof(ArrowImage));
        RaisePropertyChanged(nameof(ItemTapped));
        RaisePropertyChanged(nameof(IsOpen));
      }
    }

    private string question;
    private string answer;
    private bool open;

    public Color BackgroundColor
    {
      get
      {
        // For example, an open item gets the hex background with white text, and a closed item
        // gets a white background with black text.
        return IsOpen ? Color.FromHex("#AEA79E") : Color.White;
      }
    }

    public Color TextColor
    {
      get
      {
        return IsOpen ? Color.White : Color.Black;
      }
    }

    public ImageSource ArrowImage
    {
      get
      {
        // The open (down) arrow while open, the closed (right) arrow while closed.
        return IsOpen ? _openArrow : _closedArrow;
      }
    }

    public System.Windows.Input.ICommand ItemTapped
    {
      get
      {
        return new Command(() =>
        {
          IsOpen = !IsOpen;
        });
      }
    }
  }
}
