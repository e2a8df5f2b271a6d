/*
 * Shows a social feed page whose list cells are built in code, and keeps a real-time connection
 * open while the page is on screen. The constructor takes the real-time manager from the Prism
 * container and installs a cell factory on the list. Appearing connects and disappearing
 * disconnects. For each post, the nested loader builds a card bound to that post. Taps on the card
 * run commands taken from the list's own binding context and pass the post itself as the
 * parameter. Styles and the list reference come from the page through a shared array of parent
 * objects, with application resources as the fallback for styles.
 */
using BellaTo.Resident.ViewModels.Feed;
using BellaTo.Utils.Managers.Abstract;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using BellaTo.Controls;

namespace BellaTo.Resident.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialFeedPage : ContentPage
    {
        /// <summary>
        /// Set to the view model each time the binding context changes; it is null when the context
        /// is not a SocialFeedPageViewModel.
        /// </summary>
        SocialFeedPageViewModel _vm;
		/// <summary>
		/// Resolved once in the constructor, so every appear/disappear cycle of this page reuses
		/// the same manager instance.
		/// </summary>
		private IRealTimeManager _realTimeManager;
		public SocialFeedPage ()
		{
			// Resolved before InitializeComponent, so the manager exists before any bindings or
			// lifecycle callbacks can run.
			_realTimeManager = (Prism.PrismApplicationBase.Current as PrismApplication).Container.Resolve<IRealTimeManager>();
			InitializeComponent ();
			// InitializeComponent must run first because it assigns the listView field. The
			// DataTemplate calls LoadDataTemplate once per cell it needs. Passing the page in
			// parentValues lets the loader find page resources and the named list.
			listView.ItemTemplate = new DataTemplate(new PostTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate);
			// Hides the back button when the page sits inside a NavigationPage.
			NavigationPage.SetHasBackButton(this, false);
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The 'as' cast leaves _vm null instead of throwing when some other object is bound.
            _vm = BindingContext as SocialFeedPageViewModel;
        }
		/// <summary>
		/// This is async void, so an exception from Connect is not returned to any caller. The base
		/// call runs before the await so the base appearing logic is not delayed by the connection.
		/// </summary>
		protected async override void OnAppearing()
		{
			base.OnAppearing();
			// Pairs with the Disconnect in OnDisappearing. Showing and hiding the page repeatedly
			// therefore connects and disconnects once per cycle.
			await _realTimeManager.Connect();
		}
		protected async override void OnDisappearing()
		{
			base.OnDisappearing();
			// Awaited after the base call, for the same reason as in OnAppearing.
			await _realTimeManager.Disconnect();
		}

        private sealed partial class PostTemplateLoader
        {
            /// <summary>
            /// Objects searched, in order, for resources and named elements. The page sets this to
            /// the page alone.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds one card per call: a header with photo, name, elapsed time and menu; the post
            /// text and picture; like and comment counts; and action icons. Every binding without
            /// an explicit source resolves against the post that the cell is bound to.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Used below as the binding source for commands, so command paths resolve on the
                // list's BindingContext (the feed view model) rather than on the post.
                object listView = FindReference("listView");

                TransparentViewCell cell = new TransparentViewCell();

                // The 10-unit top margin spaces consecutive cards apart, and the white background
                // sets each card off as a block.
                StackLayout cardLayout = new StackLayout
                {
                    Spacing = 0.0,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(0.0, 10.0, 0.0, 0.0),
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Header: author photo, name, elapsed time and menu
                StackLayout headerLayout = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(12.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };

                CachedImage profileImage = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 40.0,
                    WidthRequest = 40.0,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ErrorPlaceholder = ImageSource.FromFile("ProfilePhoto"),
                    LoadingPlaceholder = ImageSource.FromFile("ProfilePhoto")
                };
                // The converter parameter names the same file as the placeholders, so every
                // missing-photo case can show the same picture.
                profileImage.SetBinding(CachedImage.SourceProperty, new Binding("Creator.ImagePath",
                    converter: (IValueConverter)FindResource("ImageSourceNullConverter"),
                    converterParameter: "ProfilePhoto"));
                // Crops the square 40×40 photo to a circle.
                profileImage.Transformations.Add(new CircleTransformation());
                headerLayout.Children.Add(profileImage);

                StackLayout authorLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 3.0,
                    Margin = new Thickness(10.0, 2.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                Label nameLabel = new Label
                {
                    FontSize = 14.0,
                    TextColor = Color.FromHex("#404244"),
                    FontFamily = (string)FindResource("Medium"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "Creator.FullName");
                authorLayout.Children.Add(nameLabel);

                Label dateLabel = new Label
                {
                    FontSize = 12.0,
                    TextColor = (Color)FindResource("DarkGrey"),
                    FontFamily = (string)FindResource("Regular"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // The raw CreationDate goes through the elapsed-time converter and is not
                // formatted directly.
                dateLabel.SetBinding(Label.TextProperty, new Binding("CreationDate",
                    converter: (IValueConverter)FindResource("DateTimeToElapsedTimeConverter")));
                authorLayout.Children.Add(dateLabel);

                headerLayout.Children.Add(authorLayout);

                StackLayout menuLayout = new StackLayout
                {
                    Margin = new Thickness(0.0, 0.0, 0.0, 0.0),
                    WidthRequest = 30.0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The whole 30-wide menu column is the tap target, not just the small icon inside
                // it.
                menuLayout.GestureRecognizers.Add(CreateTap(1, "BindingContext.OpenMenuCommand", listView));

                CachedImage menuImage = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    Source = ImageSource.FromFile("menu"),
                    HeightRequest = 10.0,
                    WidthRequest = 20.0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                menuLayout.Children.Add(menuImage);

                headerLayout.Children.Add(menuLayout);
                cardLayout.Children.Add(headerLayout);

                // Body: text, picture, counts and actions
                StackLayout bodyLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 10.0,
                    Margin = new Thickness(0.0, 0.0, 0.0, 0.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };

                HyperLinkLabel textLabel = new HyperLinkLabel
                {
                    FontSize = 14.0,
                    TextColor = (Color)FindResource("LightBlack"),
                    Margin = new Thickness(12.0, 0.0, 12.0, 0.0),
                    FontFamily = (string)FindResource("Regular"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                textLabel.SetBinding(Label.TextProperty, "Text");
                // Visibility follows the text through a converter, so posts whose text the
                // converter rejects do not leave an empty label.
                textLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text",
                    converter: (IValueConverter)FindResource("StringControlVisibilityConverter")));
                bodyLayout.Children.Add(textLabel);

                CachedImage postImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 360.0,
                    Margin = new Thickness(0.0, 0.0, 0.0, 0.0),
                    ErrorPlaceholder = ImageSource.FromFile("empty"),
                    LoadingPlaceholder = ImageSource.FromFile("empty"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                postImage.SetBinding(CachedImage.SourceProperty, new Binding("ImagePath",
                    converter: (IValueConverter)FindResource("ImageSourceNullConverter"),
                    converterParameter: "empty"));
                // Visibility is bound to the same ImagePath as the source, so the 360-high picture
                // area can be hidden for posts that the converter treats as having no image.
                postImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ImagePath",
                    converter: (IValueConverter)FindResource("ImagePathToVisibillityConverter")));
                // A double tap on the picture fires LikeCommand, the same command as the
                // single-tap like icon below, with the post as the parameter.
                postImage.GestureRecognizers.Add(CreateTap(2, "BindingContext.LikeCommand", listView));
                bodyLayout.Children.Add(postImage);

                StackLayout countsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5.0,
                    Padding = new Thickness(12.0, 0.0, 12.0, 0.0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };

                Label likesLabel = CreateCountLabel();
                // Counts.Likes of 3 renders as "3 Like(s)". The label gets no text until the
                // binding resolves.
                likesLabel.SetBinding(Label.TextProperty, new Binding("Counts.Likes", stringFormat: "{0} Like(s)"));
                // Tapping the count fires LikesCommand, which is separate from LikeCommand on the
                // icon and the picture.
                likesLabel.GestureRecognizers.Add(CreateTap(1, "BindingContext.LikesCommand", listView));
                countsLayout.Children.Add(likesLabel);

                Label separatorLabel = CreateCountLabel();
                // A fixed middle-dot separator with no binding, so it keeps the count style.
                separatorLabel.Text = "·";
                countsLayout.Children.Add(separatorLabel);

                Label commentsLabel = CreateCountLabel();
                commentsLabel.SetBinding(Label.TextProperty, new Binding("Counts.Comments", stringFormat: "{0} Comment(s)"));
                commentsLabel.GestureRecognizers.Add(CreateTap(1, "BindingContext.CommentsCommand", listView));
                countsLayout.Children.Add(commentsLabel);

                bodyLayout.Children.Add(countsLayout);

                // A 1-unit rule inset 12 on each side, which lines it up with the text margins
                // above.
                BoxView divider = new BoxView
                {
                    HeightRequest = 1.0,
                    Margin = new Thickness(12.0, 0.0, 12.0, 0.0),
                    BackgroundColor = (Color)FindResource("LightGrey"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                bodyLayout.Children.Add(divider);

                StackLayout actionsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(12.0, 0.0, 0.0, 12.0),
                    Spacing = 20.0
                };

                CachedImage likeImage = new CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 20.0,
                    WidthRequest = 20.0
                };
                // The like icon has no fixed source. The converter picks the image from IsLiked,
                // so the icon changes when that property changes and raises notification.
                likeImage.SetBinding(CachedImage.SourceProperty, new Binding("IsLiked",
                    converter: (IValueConverter)FindResource("IsLikedToImageSourceConverter")));
                likeImage.GestureRecognizers.Add(CreateTap(1, "BindingContext.LikeCommand", listView));
                actionsLayout.Children.Add(likeImage);

                CachedImage commentImage = new CachedImage
                {
                    Source = ImageSource.FromFile("share"),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 20.0,
                    WidthRequest = 20.0
                };
                // Fires CommentsCommand, the same command as the comment count label.
                commentImage.GestureRecognizers.Add(CreateTap(1, "BindingContext.CommentsCommand", listView));
                actionsLayout.Children.Add(commentImage);

                bodyLayout.Children.Add(actionsLayout);
                cardLayout.Children.Add(bodyLayout);

                // The card becomes the cell's only view. Its binding context is inherited from the
                // cell, which the list sets to each post.
                cell.View = cardLayout;
                return cell;
            }

            /// <summary>
            /// Gives the like count, the separator and the comment count one shared colour, size
            /// and font.
            /// </summary>
            private Label CreateCountLabel()
            {
                return new Label
                {
                    TextColor = (Color)FindResource("BlueGrey"),
                    FontSize = 12.0,
                    FontFamily = (string)FindResource("Regular")
                };
            }

            /// <summary>
            /// Binds Command to commandPath on the given source. Binds CommandParameter with path
            /// "." to the element's own binding context, which is the whole post. For example,
            /// CreateTap(2, "BindingContext.LikeCommand", listView) needs a double tap and calls
            /// the list's LikeCommand with the post.
            /// </summary>
            private static TapGestureRecognizer CreateTap(int numberOfTaps, string commandPath, object source)
            {
                TapGestureRecognizer tap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = numberOfTaps
                };
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: source));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                return tap;
            }

            /// <summary>
            /// Checks only each parent's own Resources dictionary, without walking up its visual
            /// tree, and stops at the first parent that holds the key. If no parent has the key, it
            /// falls back to application resources. That indexer throws when the key is absent
            /// there too, and the callers' casts throw if the stored value has a different type.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // The 'is' test skips parents that are not visual elements.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Searches the XAML name scope of each bindable parent and returns the first element
            /// registered under the name. It returns null when no parent has a scope or the name is
            /// not found.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (object parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        Xamarin.Forms.Internals.INameScope scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                        // The null-conditional handles parents that have no name scope attached.
                        object found = scope?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }
        }
	}
}
