/*
 * Holds the bindable description of a module icon: its identifier, display name, icon, command,
 * target page type, a secondary-navigation flag and an attached data object. Each setter skips
 * both the assignment and the notification when the new value equals the current one, so bindings
 * refresh only on real changes. Strings are compared ordinally, the page type with ==, and the
 * command and Data with object.Equals.
 */
using System;
using System.Windows.Input;

namespace DALNONO.Mobile.ViewModels.Controls
{
  public class ModuleIconViewModel : ViewModelBase
  {
    public string ModuleId
    {
      get
      {
        return moduleId;
      }
      set
      {
        // The comparison is ordinal and case-sensitive, so changing "Home" to "home" counts as a
        // change and raises a notification.
        if (string.Equals(moduleId, value, StringComparison.Ordinal))
        {
          return;
        }

        moduleId = value;
        RaisePropertyChanged(nameof(ModuleId));
      }
    }

    public ICommand Action
    {
      get
      {
        return action;
      }
      set
      {
        if (Equals(action, value))
        {
          return;
        }

        action = value;
        RaisePropertyChanged(nameof(Action));
      }
    }

    public string Icon
    {
      get
      {
        return icon;
      }
      set
      {
        if (string.Equals(icon, value, StringComparison.Ordinal))
        {
          return;
        }

        icon = value;
        RaisePropertyChanged(nameof(Icon));
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        if (string.Equals(name, value, StringComparison.Ordinal))
        {
          return;
        }

        name = value;
        RaisePropertyChanged(nameof(Name));
      }
    }

    public Type PageType
    {
      get
      {
        return pageType;
      }
      set
      {
        if (pageType == value)
        {
          return;
        }

        pageType = value;
        RaisePropertyChanged(nameof(PageType));
      }
    }

    public bool ShowInSecondaryNavigation
    {
      get
      {
        return showInSecondaryNavigation;
      }
      set
      {
        if (showInSecondaryNavigation == value)
        {
          return;
        }

        showInSecondaryNavigation = value;
        RaisePropertyChanged(nameof(ShowInSecondaryNavigation));
      }
    }

    public object Data
    {
      get
      {
        return data;
      }
      // The setter is internal, so only code in the same assembly can attach Data, while every
      // other property here has a public setter.
      internal set
      {
        if (Equals(data, value))
        {
          return;
        }

        data = value;
        RaisePropertyChanged(nameof(Data));
      }
    }

    private string moduleId;
    private ICommand action;
    private string icon;
    private string name;
    private Type pageType;
    private bool showInSecondaryNavigation;
    private object data;

    public ModuleIconViewModel() : base()
    {
    }
  }
}
