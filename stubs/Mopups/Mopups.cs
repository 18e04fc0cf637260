// Stand-in for the Mopups popup library (no registry here serves it): only the members that
// TALVOLIN calls. Popups are kept on a stack and joined to the app's window while shown; there is
// no renderer, so the animation settings are held and not played.
using Mopups.Events;
using Mopups.Pages;

namespace Mopups.Animations
{
    public enum MoveAnimationOptions
    {
        Center, Left, Right, Top, Bottom
    }

    public class ScaleAnimation
    {
        public uint DurationIn { get; set; }
        public Easing? EasingIn { get; set; }
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
    }
}

namespace Mopups.Pages
{
    public class PopupPage : ContentPage
    {
        public Animations.ScaleAnimation? Animation { get; set; }
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace Mopups.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupPage Page { get; }

        public PopupNavigationEventArgs(PopupPage page)
        {
            Page = page;
        }
    }
}

namespace Mopups.Services
{
    public class MopupService
    {
        public static MopupService Instance { get; } = new MopupService();

        readonly List<PopupPage> popupStack = new();

        public IReadOnlyList<PopupPage> PopupStack => popupStack;

        public event EventHandler<PopupNavigationEventArgs>? Popped;

        /// <summary>
        /// Puts the popup on top and shows it over the app's window: it joins the window's page,
        /// so it takes part in the window as the page does (its Loaded event fires).
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            popupStack.Add(page);
            page.Parent = Application.Current?.Windows.FirstOrDefault()?.Page;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the top popup off the window and raises Popped with it.
        /// </summary>
        public Task PopAsync(bool animate = true)
        {
            if (popupStack.Count == 0)
                throw new InvalidOperationException("No popup to pop");
            PopupPage page = popupStack[^1];
            popupStack.RemoveAt(popupStack.Count - 1);
            page.Parent = null;
            Popped?.Invoke(this, new PopupNavigationEventArgs(page));
            return Task.CompletedTask;
        }
    }
}
