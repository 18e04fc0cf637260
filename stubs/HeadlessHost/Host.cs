// Stand-in for the phone's screen and finger: starts the app as the platform does, shows what is on
// screen as text and does what a line of text says.
using System.Text;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Networking;
using Mopups.Services;

namespace HeadlessHost;

public class Host
{
    Shell Shell = null!;

    Page? appeared;
    readonly List<Action<string?>> elements = new();
    bool numbering;

    /// <summary>
    /// Starts the app: the app's window with a handler and a MauiContext, and the shell's first
    /// page created and sent Appearing.
    /// </summary>
    public void Start()
    {
        HostPlatform.Set();
        HostPlatform.Dispatcher.MainThread = Thread.CurrentThread;
        MauiApp mauiApp = TALVOLIN.MauiProgram.CreateMauiApp();
        var context = new MauiContext(mauiApp.Services);
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        var window = (Window)app.CreateWindow(new ActivationState(context));
        var handler = new HostWindowHandler();
        handler.SetMauiContext(context);
        window.Handler = handler;
        Shell = (Shell)window.Page!;
        appeared = null;
        ShowPage();
    }

    /// <summary>
    /// The page on screen: the top of the current section's stack, its root page created on first
    /// show.
    /// </summary>
    public Page CurrentPage
    {
        get
        {
            ShellSection section = Shell.CurrentItem.CurrentItem;
            Page root = ((IShellContentController)section.CurrentItem).GetOrCreateContent();
            return section.Navigation.NavigationStack.Count > 1 ? section.Navigation.NavigationStack[^1] : root;
        }
    }

    void ShowPage()
    {
        Page page = CurrentPage;
        if (page == appeared)
            return;
        if (appeared != null)
            ((IPageController)appeared).SendDisappearing();
        appeared = page;
        ((IPageController)page).SendAppearing();
    }

    /// <summary>
    /// Does what a line says: "N" taps element N, "N text" types into entry or editor N,
    /// "go Title" opens that flyout item, "back" goes back one page or closes the popup,
    /// "offline" and "online" turn the phone's network off and on. While a popup is shown, it
    /// covers the window: only its own elements have numbers and "go" is refused.
    /// </summary>
    public void Do(string line)
    {
        line = line.Trim();
        if (line is "offline" or "online")
            HostPlatform.Network.Access = line == "online" ? NetworkAccess.Internet : NetworkAccess.None;
        else if (line.StartsWith("go ") && MopupService.Instance.PopupStack.Count > 0)
            throw new UnknownLineException("A popup covers the screen");
        else if (line.StartsWith("go "))
            Shell.CurrentItem = Shell.Items.FirstOrDefault(item => item.Title == line[3..].Trim())
                ?? throw new UnknownLineException($"No flyout item {line[3..].Trim()}");
        else if (line == "back")
        {
            // Over a popup, back is a tap beside it: it closes the popups that allow that.
            if (MopupService.Instance.PopupStack.LastOrDefault() is not { } popup)
                Shell.CurrentItem.CurrentItem.Navigation.PopAsync();
            else if (popup.CloseWhenBackgroundIsClicked)
                MopupService.Instance.PopAsync();
        }
        else
        {
            string[] parts = line.Split(' ', 2);
            if (!int.TryParse(parts[0], out int number) || number < 1 || number > elements.Count)
                throw new UnknownLineException($"No element {parts[0]} on screen");
            elements[number - 1](parts.Length > 1 ? parts[1] : null);
        }
        HostPlatform.Dispatcher.RunPending();
        ShowPage();
    }

    /// <summary>
    /// The screen as text: the title bar, the flyout's items and footer, the page and the top
    /// popup, each element that a finger can use numbered: only the popup's while one is shown.
    /// </summary>
    public string Screen()
    {
        HostPlatform.Dispatcher.RunPending();
        elements.Clear();
        numbering = MopupService.Instance.PopupStack.Count == 0;
        var screen = new StringBuilder();
        var titleBar = new List<string>();
        Texts(Shell.GetTitleView(Shell), titleBar);
        screen.AppendLine("─ " + string.Join(" · ", titleBar));
        screen.AppendLine("─ menu: " + string.Join(" | ", Shell.Items.Select(item => item.Title)));
        Render(Shell.FlyoutFooter as Element, screen);
        Page page = CurrentPage;
        screen.AppendLine("═ " + page.Title);
        Render(page, screen);
        if (MopupService.Instance.PopupStack.LastOrDefault() is { } popup)
        {
            screen.AppendLine("═ popup " + popup.GetType().Name);
            numbering = true;
            Render(popup, screen);
        }
        return screen.ToString();
    }

    void Render(Element? element, StringBuilder screen)
    {
        if (element == null || element is VisualElement { IsVisible: false })
            return;
        switch (element)
        {
            case Label label:
                screen.AppendLine("  " + label.Text);
                break;
            case Image image:
                screen.AppendLine($"  [obrázek {image.Source}]");
                break;
            case Button button:
                Add(screen, button.Text, _ =>
                {
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                });
                break;
            case InputView input:
                Add(screen, $"✎ {input.Placeholder}: {input.Text}", text => input.Text = text ?? "");
                break;
            case CheckBox checkBox:
                Add(screen, checkBox.IsChecked ? "☑" : "☐", _ => checkBox.IsChecked = !checkBox.IsChecked);
                break;
            case RadioButton radio:
                Add(screen, (radio.IsChecked ? "◉ " : "○ ") + radio.Content, _ => radio.IsChecked = true);
                break;
            case ListView list:
                foreach (object item in list.ItemsSource ?? Array.Empty<object>())
                {
                    var cell = (ViewCell)list.ItemTemplate.CreateContent();
                    cell.BindingContext = item;
                    Add(screen, ItemText(cell.View), _ => list.SelectedItem = item);
                }
                break;
            case SelectableItemsView items:
                foreach (object item in items.ItemsSource ?? Array.Empty<object>())
                {
                    var view = (View)items.ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    Add(screen, ItemText(view), _ => items.SelectedItem = item);
                }
                break;
            default:
                foreach (var child in ((IVisualTreeElement)element).GetVisualChildren())
                    Render(child as Element, screen);
                break;
        }
    }

    void Add(StringBuilder screen, string text, Action<string?> use)
    {
        if (!numbering)
        {
            screen.AppendLine("  " + text);
            return;
        }
        elements.Add(use);
        screen.AppendLine($"  [{elements.Count}] {text}");
    }

    static string ItemText(View view)
    {
        var texts = new List<string>();
        Texts(view, texts);
        return string.Join(" · ", texts);
    }

    static void Texts(IVisualTreeElement? element, List<string> texts)
    {
        if (element is Label label)
            texts.Add(label.Text);
        foreach (var child in element?.GetVisualChildren() ?? [])
            Texts(child, texts);
    }
}

public class UnknownLineException(string message) : Exception(message);
