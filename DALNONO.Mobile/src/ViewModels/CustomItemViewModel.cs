/*
 * Holds the bindable values for one item entry: a title, an id, a command and a parameter for that
 * command. Each setter raises a property change only when it receives a different value, so
 * assigning the same value again causes no UI refresh. The command and its parameter are only
 * stored here, and whatever binds OpenItem decides when to run it with Parameter.
 */
namespace DALNONO.Mobile.ViewModels
{
    using System.Windows.Input;
    using DALNONO.Mobile.UI.Dialogs;

    public class CustomItemViewModel : ViewModelBase
    {
        private string title;
        private string id;
        private ICommand openItem;
        private object parameter;

        public string Title
        {
            get => title;
            set
            {
                if (string.Equals(title, value))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Id
        {
            get => id;
            set
            {
                if (string.Equals(id, value))
                {
                    return;
                }

                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public ICommand OpenItem
        {
            get => openItem;
            set
            {
                // Uses object.Equals, so two distinct command instances count as a change even if
                // they behave alike.
                if (object.Equals(openItem, value))
                {
                    return;
                }

                openItem = value;
                OnPropertyChanged(nameof(OpenItem));
            }
        }

        public object Parameter
        {
            get => parameter;
            set
            {
                if (object.Equals(parameter, value))
                {
                    return;
                }

                parameter = value;
                OnPropertyChanged(nameof(Parameter));
            }
        }
    }
}
