/*
 * Shows one row per person the signed-in user can share with, each row with a toggle, and reports
 * the resulting audience. A change to UserId or ShareTo starts FetchTeam. FetchTeam loads the
 * reach list off the main thread. On the main thread it then stores that list, appends dashed team
 * members unless ShareTo is 2, and rebuilds the rows through PopulateList. Rows are rebuilt again
 * when the store delivers a new share filter. Each rebuild, and each toggle that changes a row's
 * state, ends in CalculateAndTrigger, which writes ShareToUserList and DisabledUserList and calls
 * OnShareToChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Services;
using DALNONO.Mobile.Core.Social.Models;
using DALNONO.Mobile.StateStore;
using DALNONO.Mobile.Views.Controls;
using DALNONO.Mobile.Views.Social.UIModels;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
	public class ShareToList : StackLayout
	{
		/// <summary>
		/// Each change refetches the team. The default 2 is the only value that skips appending
		/// dashed members. The value 1 is fetched as 0, but GetChild then widens each row to that
		/// person's circle.
		/// </summary>
		public static BindableProperty ShareToProperty =
				 BindableProperty.Create("ShareTo", typeof(int), typeof(ShareToList), 2, defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: null, propertyChanged: (bindable, oldValue, newValue) =>
				 {
					 var self = bindable as ShareToList;
					 if (self != null && newValue is int)
					 {
						 self.FetchTeam();
					 }
				 });

		/// <summary>
		/// Assigning self.UserId with the value it already has returns at the setter's equality
		/// check, so only FetchTeam has an effect here. An empty id makes FetchTeam do nothing.
		/// </summary>
		public static BindableProperty UserIdProperty =
				 BindableProperty.Create("UserId", typeof(string), typeof(ShareToList), "", defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: null, propertyChanged: (bindable, oldValue, newValue) =>
				 {
					 var self = bindable as ShareToList;
					 if (self != null)
					 {
						 if (newValue is string value)
						 {
							 self.UserId = value;
							 self.FetchTeam();
						 }
					 }
				 });

		public static BindableProperty IsLoadingStateProperty =
				 BindableProperty.Create("IsLoadingState", typeof(bool), typeof(ShareToList), false, defaultBindingMode: BindingMode.TwoWay);

		public static BindableProperty ShareToUserListProperty = BindableProperty.Create("ShareToUserList", typeof(List<string>), typeof(ShareToList), new List<string>(), defaultBindingMode: BindingMode.TwoWay);

		public static BindableProperty ShareToUserListChooseProperty = BindableProperty.Create("ShareToUserListChoose", typeof(Dictionary<string, List<string>>), typeof(ShareToList), new Dictionary<string, List<string>>(), defaultBindingMode: BindingMode.TwoWay);

		public static BindableProperty DisabledUserListProperty = BindableProperty.Create("DisabledUserList", typeof(List<string>), typeof(ShareToList), new List<string>(), defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Ids to show as rows, in order, with dashed ids appended after the fetched ones. It stays
		/// null until the first fetch completes and is assigned only on the main thread.
		/// </summary>
		List<string> teamMemberIds;
		UserService userService;
		string idStoreUserId;
		List<DashedUser> dashedUsers;
		/// <summary>
		/// Keyed first by segment name such as "share0", then by user id; a true entry means that
		/// user starts unselected. It starts empty, so PopulateList can run before the store
		/// delivers a filter.
		/// </summary>
		Dictionary<string, Dictionary<string, bool>> shareFilter = new Dictionary<string, Dictionary<string, bool>>();
		/// <summary>
		/// Holds one model per row, in row order. CalculateAndTrigger reads only these, so they are
		/// cleared together with Children.
		/// </summary>
		List<ShareListItemModel> itemViewModels = new List<ShareListItemModel>();

		/// <summary>
		/// FetchTeam does nothing here while UserId still has its empty default. The store
		/// subscriptions feed the dashed members, the current user's id and the share filter.
		/// </summary>
		public ShareToList()
		{
			userService = Resolver.Resolve<UserService>();
			var store = Resolver.Resolve<Store>();
			FetchTeam();
			store.Subscribe(
				state => state.FirebaseUser?.DashedTeamMembers?.Values,
				(Dictionary<string, DashedUser>.ValueCollection dashedUsers, IAppState state) =>
				{
					// A missing user or member map gives null, which IsDashed and AddDashed both
					// treat as no dashed members.
					this.DashedUsers = dashedUsers != null ? dashedUsers.ToList() : null;
				}
			);
			store.Subscribe(
				state => state.FirebaseUser?.IdStoreObjectId,
				(string id) =>
				{
					// No rebuild follows; the new id takes effect at the next PopulateList.
					IdStoreUserId = id;
				}
			);
			store.Subscribe(
				state => state.FirebaseUser?.ShareFilter,
				(Dictionary<string, Dictionary<string, bool>> shareFilter) =>
				{
					// A null filter is ignored, so the last known filter and the current rows
					// stay.
					if (shareFilter != null)
					{
						ShareFilter = shareFilter;
						PopulateList();
					}
				}
			);
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
		}

		public bool IsLoadingState
		{
			get => (bool)GetValue(IsLoadingStateProperty);
			set
			{
				if (IsLoadingState == value)
					return;
				SetValue(IsLoadingStateProperty, value);
				OnPropertyChanged(nameof(IsLoadingState));
			}
		}

		public string UserId
		{
			get => (string)GetValue(UserIdProperty);
			set
			{
				if (string.Equals(UserId, value, StringComparison.Ordinal))
					return;
				SetValue(UserIdProperty, value);
				OnPropertyChanged(nameof(UserId));
			}
		}

		public List<string> ShareToUserList
		{
			get => (List<string>)GetValue(ShareToUserListProperty);
			set
			{
				if (object.Equals(ShareToUserList, value))
					return;
				SetValue(ShareToUserListProperty, value);
				OnPropertyChanged(nameof(ShareToUserList));
			}
		}

		public Dictionary<string, List<string>> ShareToUserListChoose
		{
			get => (Dictionary<string, List<string>>)GetValue(ShareToUserListChooseProperty);
			set
			{
				if (object.Equals(ShareToUserListChoose, value))
					return;
				SetValue(ShareToUserListChooseProperty, value);
				OnPropertyChanged(nameof(ShareToUserListChoose));
			}
		}

		public List<string> DisabledUserList
		{
			get => (List<string>)GetValue(DisabledUserListProperty);
			set
			{
				if (object.Equals(DisabledUserList, value))
					return;
				SetValue(DisabledUserListProperty, value);
				OnPropertyChanged(nameof(DisabledUserList));
			}
		}

		Dictionary<string, Dictionary<string, bool>> ShareFilter
		{
			get => shareFilter;
			set
			{
				if (object.Equals(ShareFilter, value))
					return;
				this.shareFilter = value;
				OnPropertyChanged(nameof(ShareFilter));
			}
		}

		public int ShareTo
		{
			get => (int)GetValue(ShareToProperty);
			set
			{
				if (ShareTo == value)
					return;
				SetValue(ShareToProperty, value);
				OnPropertyChanged(nameof(ShareTo));
			}
		}

		public string IdStoreUserId
		{
			get => idStoreUserId;
			set
			{
				if (string.Equals(idStoreUserId, value, StringComparison.Ordinal))
					return;
				idStoreUserId = value;
				OnPropertyChanged(nameof(IdStoreUserId));
			}
		}

		List<DashedUser> DashedUsers
		{
			get => dashedUsers;
			set
			{
				if (object.Equals(DashedUsers, value))
					return;
				this.dashedUsers = value;
				OnPropertyChanged(nameof(DashedUsers));
			}
		}

		Action<List<string>> onShareToChange;

		public Action<List<string>> OnShareToChange
		{
			get => onShareToChange;
			set
			{
				if (object.Equals(OnShareToChange, value))
					return;
				this.onShareToChange = value;
				OnPropertyChanged(nameof(OnShareToChange));
			}
		}

		private void AddDashed()
		{
			// A failed reach fetch leaves no list to add to.
			if (DashedUsers != null && teamMemberIds != null)
			{
				foreach (var dashed in DashedUsers)
				{
					teamMemberIds.Add(dashed.IdStoreObjectId);
				}
			}
		}

		private void FetchTeam()
		{
			if (!string.IsNullOrEmpty(UserId))
			{
				Task.Run(async () =>
				{
					IsLoadingState = true;
					var shareType = ShareTo;
					// Circles and teams are meant to be used the same
					// So use 0 if we are meant to reach people's circles
					if (ShareTo == 1)
						shareType = 0;
					// If this yields null, teamMemberIds becomes null and PopulateList leaves the
					// current rows untouched.
					var reach = await userService.GetReach(shareType, UserId);
					// Rows are views, so they must be rebuilt on the main thread; IsLoadingState
					// can turn false before that rebuild has run. The list is set and completed
					// there too, so a rebuild from the share filter never reads it half-filled.
					Device.BeginInvokeOnMainThread(() =>
					{
						teamMemberIds = reach;
						if (ShareTo != 2)
						{
							AddDashed();
						}
						PopulateList();
					});
					IsLoadingState = false;
				});
			}
		}

		/// <summary>
		/// Builds one row and registers its model; the initial selection depends on the segment key
		/// for the current ShareTo. Example: with ShareTo 0, ShareFilter {"share0": {"u1": true}}
		/// and no chosen lists, u1 starts unselected and u2 selected. If ShareToUserListChoose has
		/// "share0", only users listed there start selected, and ShareFilter's entries for that
		/// segment are not consulted.
		/// </summary>
		private View GetChild(string userId, bool isDashed)
		{
			var childReach = true;
			var segmentProperty = $"share{ShareTo}";
			// Without a filter for this segment every row starts selected, even if a chosen list
			// exists for it.
			if (ShareFilter.ContainsKey(segmentProperty))
			{
				// team filter trumps circle filter
				if (ShareToUserListChoose != null && ShareToUserListChoose.Count > 0
																	&& ShareToUserListChoose.ContainsKey(segmentProperty))
				{
					if (!ShareToUserListChoose[segmentProperty].Contains(userId))
						childReach = false;
				}
				else
				{
					var reach = ShareFilter[segmentProperty];
					if (reach.ContainsKey(userId))
					{
						childReach = !reach[userId];
					}
				}
			}

			// Reach starts as just this user; circle rows may widen it later.
			var viewModel = new ShareListItemModel
			{
				UserId = userId,
				IsSelected = childReach,
				Reach = new List<string> { userId }
			};
			itemViewModels.Add(viewModel);
			var grid = new Grid
			{
				BindingContext = viewModel,
				HeightRequest = 42,
				BackgroundColor = Color.Transparent,
				ColumnSpacing = 0
			};
			// Columns are icon, a fixed 11-unit gap, the name filling the remaining width, and the
			// switch.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(11) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			// The equality check stops a repeated status from recomputing and calling
			// OnShareToChange again.
			Action<string, bool> onSelectionChange = (usrId, newStatus) =>
			{
				if (viewModel.IsSelected != newStatus)
				{
					viewModel.IsSelected = newStatus;
					CalculateAndTrigger();
				}
			};

			var userIcon = new UserImage
			{
				UserId = userId,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 40,
				WidthRequest = 40
			};

			var shareWith = new ShareSwitch
			{
				BindingContext = viewModel,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				UserId = userId,
				OnSelectionChange = onSelectionChange,
				HasShadow = false,
				IsToggled = childReach,
				HeightRequest = 25,
				WidthRequest = 25
			};
			grid.Children.Add(userIcon, 0, 0);
			grid.Children.Add(new UserNameLabel
			{
				ShowTitle = true,
				UserId = userId,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black
			}, 2, 0);
			var containerGrid = new Grid
			{
				HeightRequest = 50,
				WidthRequest = 50
			};
			// Tapping anywhere in the 50x50 area around the small switch only flips IsToggled.
			var gesture = new TapGestureRecognizer()
			{
				NumberOfTapsRequired = 1
			};
			gesture.Tapped += (sender, e) =>
			{
				shareWith.IsToggled = !shareWith.IsToggled;
			};
			containerGrid.GestureRecognizers.Add(gesture);
			containerGrid.Children.Add(shareWith);
			grid.Children.Add(containerGrid, 3, 0);

			// In circle mode each non-dashed row fetches that person's circle. Its Reach becomes
			// those ids plus the person, so selecting the row shares with the whole circle. The
			// fetch finishes after the row has been returned, so CalculateAndTrigger runs again to
			// include the wider reach.
			if (ShareTo == 1 && !isDashed)
			{
				var circleCountLabel = new Label
				{
					Text = "Loading...",
					VerticalOptions = LayoutOptions.Center
				};
				Task.Run(async () =>
				{
					var circleIds = await userService.GetReach(1, userId);
					if (circleIds != null)
					{
						viewModel.Reach = circleIds;
						viewModel.Reach.Add(userId);
					}

					Device.BeginInvokeOnMainThread(() =>
					{
						// A null fetch shows "0" and leaves Reach as only the user.
						circleCountLabel.Text = circleIds?.Count.ToString() ?? "0";
					});
					CalculateAndTrigger();
				});
			}
			return grid;
		}

		/// <summary>
		/// Example: A selected with Reach [x, A], B selected with [x, y, B] and C unselected give
		/// ShareToUserList [x, A, y, B] and DisabledUserList [C]. The Contains checks keep
		/// first-seen order without duplicates. Fresh lists are built each time, so the setters'
		/// equality checks never skip the update.
		/// </summary>
		private void CalculateAndTrigger()
		{
			var listSelected = new List<string>();
			var disabledList = new List<string>();
			foreach (var item in itemViewModels.Where(d => d.IsSelected))
			{
				foreach (var selected in item.Reach)
				{
					if (!listSelected.Contains(selected))
					{
						listSelected.Add(selected);
					}
				}
			}
			foreach (var item in itemViewModels.Where(d => !d.IsSelected))
			{
				disabledList.Add(item.UserId);
			}
			DisabledUserList = disabledList;
			ShareToUserList = listSelected;
			OnShareToChange?.Invoke(listSelected);
		}

		private void PopulateList()
		{
			// Both must be present; otherwise the existing rows are kept.
			if (teamMemberIds != null && ShareFilter != null)
			{
				BackgroundColor = Color.Transparent;
				Children.Clear();
				itemViewModels.Clear();
				foreach (var user in teamMemberIds)
				{
					// Rows skip the current user. While IdStoreUserId is unknown no rows are added
					// at all, and the list reports empty selections.
					if (!string.IsNullOrEmpty(IdStoreUserId) && IdStoreUserId != user)
					{
						Children.Add(GetChild(user, IsDashed(user)));
					}
				}
				CalculateAndTrigger();
			}
		}

		private bool IsDashed(string userId)
		{
			// Matches on IdStoreObjectId, the same id that AddDashed appends to teamMemberIds.
			return DashedUsers != null && DashedUsers.Any(d => d.IdStoreObjectId == userId);
		}
	}
}
