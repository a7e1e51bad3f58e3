/*
 * Builds the contacts page entirely in code. InitializeComponent fills a page resource dictionary
 * with three data templates and two label and image styles, then sets a scroll view stacking two
 * RepeaterViews bound to ContactsList and ContactsPersonList. Each template gets its views from a
 * loader object whose LoadDataTemplate is set as the template's LoadTemplate, so item views are
 * built only when a repeater asks for them. The loaders reach back through root to the page's
 * GetResource, which reads page resources and then application resources.
 */
using DALNONO.Mobile.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels.Contact;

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

		/// <summary>
		/// BindingContext is cast to ViewModelBase, so any other binding context throws
		/// InvalidCastException here; the view model's Appearing runs before the base handler.
		/// </summary>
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
			// BindingContext is set after InitializeComponent, so the repeater bindings created
			// there resolve against this view model once it is assigned.
			BindingContext = vm;
		}

		/// <summary>
		/// The loaders run later, when items are materialised, by which time Resources holds this
		/// dictionary; keys it lacks, such as StringNotEmpty or the text styles, come from the
		/// application through GetResource.
		/// </summary>
		private void InitializeComponent()
		{
			root = this;

			var resources = new ResourceDictionary();

			var hourTemplate = new DataTemplate();
			var hourLoader = new HourTemplateLoader { root = this };
			hourLoader.parentValues = new object[] { hourTemplate, resources, this };
			((IDataTemplate)hourTemplate).LoadTemplate = hourLoader.LoadDataTemplate;
			resources.Add("HourTemplate", hourTemplate);

			var contactPersonTemplate = new DataTemplate();
			var contactPersonLoader = new ContactPersonTemplateLoader { root = this };
			contactPersonLoader.parentValues = new object[] { contactPersonTemplate, resources, this };
			((IDataTemplate)contactPersonTemplate).LoadTemplate = contactPersonLoader.LoadDataTemplate;
			resources.Add("ContactPersonItem", contactPersonTemplate);

			var contactTemplate = new DataTemplate();
			var contactLoader = new ContactTemplateLoader { root = this };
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

		private sealed partial class HourTemplateLoader
		{
			internal object[] parentValues;
			internal ContactView root;

			/// <summary>
			/// Each load builds a new opening-hour DataTemplate and returns its content, so every
			/// item gets its own row views.
			/// </summary>
			internal object LoadDataTemplate() => root.CreateOpeningHourTemplate().CreateContent();
		}

		/// <summary>
		/// One contact person: round picture, name and title, then phone and mail rows whose taps
		/// run the page's DoCall and DoMail.
		/// </summary>
		private sealed class ContactPersonTemplateLoader
		{
			internal object[] parentValues;
			internal ContactView root;

			internal object LoadDataTemplate()
			{
				// Three auto-height rows hold the header, the phone and mail rows, and the
				// divider.
				var grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var header = new StackLayout { Orientation = StackOrientation.Horizontal };
				var image = new FFImageLoading.Forms.CachedImage
				{
					LoadingPlaceholder = "defaultuserimage.png",
					ErrorPlaceholder = "defaultuserimage.png",
					WidthRequest = 100,
					HeightRequest = 100,
					CacheDuration = System.TimeSpan.FromSeconds(3600),
					FadeAnimationEnabled = true,
					FadeAnimationDuration = 300,
					DownsampleToViewSize = true,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Margin = new Thickness(16),
					Aspect = Aspect.AspectFill
				};
				image.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());
				// The picture is visible only when the StringNotEmpty converter turns
				// FixedImageUrl into true; the placeholder image covers loading and load errors.
				image.SetBinding(VisualElement.IsVisibleProperty, new Binding("FixedImageUrl", converter: (IValueConverter)root.GetResource("StringNotEmpty")));
				image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "FixedImageUrl");
				header.Children.Add(image);

				var names = new StackLayout { Margin = new Thickness(0, 0, 16, 0), VerticalOptions = LayoutOptions.Center };
				var name = new Label { Style = (Style)root.GetResource("H6SemiBoldPetrol"), Margin = 0 };
				name.SetBinding(Label.TextProperty, "Name");
				names.Children.Add(name);
				var title = new Label { Style = (Style)root.GetResource("Body2SansRegularGray"), Margin = 0 };
				title.SetBinding(VisualElement.IsVisibleProperty, new Binding("Title", converter: (IValueConverter)root.GetResource("StringNotEmpty")));
				title.SetBinding(Label.TextProperty, "Title");
				names.Children.Add(title);
				header.Children.Add(names);
				// The header has no row set, so it falls into row 0.
				grid.Children.Add(header);

				var details = new StackLayout();
				Grid.SetRow(details, 1);
				details.Children.Add(CreateLinkRow("Phonenumber", "DoCall", "\uE90B", new Thickness(20, 10, 20, 0)));
				details.Children.Add(CreateLinkRow("Email", "DoMail", "\uE980", new Thickness(20, 8, 20, 0)));
				grid.Children.Add(details);

				var divider = new BoxView { Margin = new Thickness(0, 20, 0, 0), BackgroundColor = (Color)root.GetResource("Gray"), HeightRequest = 1 };
				Grid.SetRow(divider, 2);
				grid.Children.Add(divider);
				return grid;
			}

			/// <summary>
			/// The row's visibility and text bind to path on the item. The tap command binds with
			/// root as source through BindingContext, so it reaches the page's view model rather
			/// than the item. The parameter is the item's value at path; for "Email" a tap runs
			/// DoMail with that contact's Email.
			/// </summary>
			private View CreateLinkRow(string path, string command, string icon, Thickness padding)
			{
				var row = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = padding };
				row.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: (IValueConverter)root.GetResource("StringNotEmpty")));
				var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + command, source: root));
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, path);
				row.GestureRecognizers.Add(tap);
				row.Children.Add(new Label { Style = (Style)root.GetResource("IconFontOrange"), Text = icon });
				var text = new Label { Style = (Style)root.GetResource("Subtitle2RegularGray"), VerticalTextAlignment = TextAlignment.Center };
				text.SetBinding(Label.TextProperty, path);
				row.Children.Add(text);
				return row;
			}
		}

		private DataTemplate CreateOpeningHourTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Horizontal
				};
				// Headless layout adds no native view of its own, keeping each row lighter.
				CompressedLayout.SetIsHeadless(layout, true);

				var dayLabel = new Label
				{
					Style = (Style)GetResource("Subtitle2RegularGray"),
					WidthRequest = 110d
				};
				// DayName passes through the FirstLetterUppercase converter before display.
				dayLabel.SetBinding(Label.TextProperty, new Binding("DayName", converter: (IValueConverter)GetResource("FirstLetterUppercase")));
				// The day and time labels each get their own trigger, so both turn bold together
				// when HasOpenTimeToday is true.
				dayLabel.Triggers.Add(CreateOpenTodayTrigger());
				layout.Children.Add(dayLabel);

				var timeLabel = new Label
				{
					Style = (Style)GetResource("Subtitle2RegularGray"),
					HorizontalOptions = LayoutOptions.End,
					HorizontalTextAlignment = TextAlignment.End
				};
				timeLabel.SetBinding(Label.TextProperty, "TimeString");
				timeLabel.Triggers.Add(CreateOpenTodayTrigger());
				layout.Children.Add(timeLabel);

				return layout;
			});
		}

		/// <summary>
		/// Builds a fresh trigger per call because a trigger instance belongs to one element; the
		/// day and time labels each need their own. Value is the string "True", which the trigger
		/// compares against the bound boolean.
		/// </summary>
		private static DataTrigger CreateOpenTodayTrigger()
		{
			var trigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("HasOpenTimeToday"),
				Value = "True"
			};
			trigger.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			return trigger;
		}

		private object GetResource(string key)
		{
			// Page resources are checked first, so a page entry overrides an application entry
			// with the same key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// Falls back to application resources when the page lacks the key; the indexer there
			// throws if the key is absent everywhere, and a null current application yields null.
			return Application.Current?.Resources[key];
		}
	}
}
