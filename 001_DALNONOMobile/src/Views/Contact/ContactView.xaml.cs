using DALNONO.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DALNONO.Mobile.Views.Generic;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Controls;
using Xamarin.CommunityToolkit.Extensions;
using DALNONO.Mobile.ViewModels.Contact;
using DALNONO.Mobile.Models;

namespace DALNONO.Mobile.Views.Contact
{
	[Module("contacts")]
	public partial class ContactView : ContentPage
	{
		private ContentPage root;

		/// <summary>
		/// The parameterless constructor resolves the view model from the container, so the page
		/// can be created without a caller passing one.
		/// </summary>
		public ContactView() : this(Resolver.Resolve<ContactViewModel>())
		{
		}

		protected override void OnAppearing()
		{
			((ViewModelBase)BindingContext).Appearing();

			base.OnAppearing();
		}

		public ContactView(ContactViewModel vm)
		{
			this.InitializeComponent();

			// The view model gets this page's Navigation before binding, so commands can push
			// pages.
			vm.Navigation = this.Navigation;
			BindingContext = vm;
		}

		private void InitializeComponent()
		{
			root = this;

			var resources = new ResourceDictionary();

			var hourTemplate = new DataTemplate();
			var hourLoader = new gh { root = this };
			hourLoader.parentValues = new object[] { hourTemplate, resources, this };
			((IDataTemplate)hourTemplate).LoadTemplate = hourLoader.LoadDataTemplate;
			resources.Add("HourTemplate", hourTemplate);

			var contactPersonTemplate = new DataTemplate();
			var contactPersonLoader = new gi { root = this };
			contactPersonLoader.parentValues = new object[] { contactPersonTemplate, resources, this };
			((IDataTemplate)contactPersonTemplate).LoadTemplate = contactPersonLoader.LoadDataTemplate;
			resources.Add("ContactPersonItem", contactPersonTemplate);

			var contactTemplate = new DataTemplate();
			var contactLoader = new gj { root = this };
			contactLoader.parentValues = new object[] { contactTemplate, resources, this };
			((IDataTemplate)contactTemplate).LoadTemplate = contactLoader.LoadDataTemplate;
			resources.Add("ContactItem", contactTemplate);

			var smallContactLabel = new Style(typeof(Label));
			smallContactLabel.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			smallContactLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
			resources.Add("smallContactLabel", smallContactLabel);

			var imageStyle = new Style(typeof(Image));
			imageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
			resources.Add("imageStyle", imageStyle);

			Title = "Contacts";
			BackgroundColor = Color.White;
			Icon = "headset24px.png";
			Resources = resources;

			var contactsRepeater = new RepeaterView();
			contactsRepeater.ItemTemplate = contactTemplate;
			contactsRepeater.SetValue(RepeaterView.AnimatedProperty, false);
			contactsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "ContactsList");

			var contactPersonsRepeater = new RepeaterView();
			contactPersonsRepeater.ItemTemplate = contactPersonTemplate;
			contactPersonsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "ContactsPersonList");

			var stack = new StackLayout();
			stack.Children.Add(contactsRepeater);
			stack.Children.Add(contactPersonsRepeater);

			Content = new ScrollView { Content = stack };
		}

		private sealed partial class gh
		{
			internal object[] parentValues;
			internal ContactView root;
		}
	}
}
