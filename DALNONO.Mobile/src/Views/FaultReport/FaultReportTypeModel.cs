/*
 * One fault report type entry with a title, detail, icon and command, each raising change
 * notification through the class attribute.
 */
using DALNONO.Mobile.Helpers;
using PropertyChanged;
using System.Windows.Input;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.FaultReport
{
    [AddINotifyPropertyChangedInterface]
    public class FaultReportTypeModel
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Icon { get; set; }

        public ICommand Command { get; set; }
    }
}
