/*
 * Carousel walkthrough in which each child page is a step. The carousel keeps the step on screen
 * in one field. When the current page changes or the carousel appears, it raises the old step's
 * ItemDisappearing and then the new step's ItemAppearing. Each step raises ItemInitialized when it
 * is added. MoveNext advances one step and closes the modal on the last one; WalkthroughViewModel
 * exposes such close and next actions as commands.
 */
using System;
using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Présentation en pages successives : chaque étape est une page du carrousel
    /// </summary>
    public class WalkthroughBasePage : CarouselPage
    {
        /// <summary>
        /// The step last told it appears; it is null before the first appearance and when the
        /// current page is not a step.
        /// </summary>
        WalkthroughBaseStepItemTemplate current;

        public WalkthroughBasePage()
        {
            // Page changes and OnAppearing both go through ShowStep, which ignores repeats, so no
            // step is announced twice.
            CurrentPageChanged += (s, e) => ShowStep(CurrentPage as WalkthroughBaseStepItemTemplate);
        }

        /// <summary>
        /// Each step raises ItemInitialized once the base has added it, before it is ever shown;
        /// children of other types are passed over.
        /// </summary>
        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            (child as WalkthroughBaseStepItemTemplate)?.OnItemInitialized();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowStep(CurrentPage as WalkthroughBaseStepItemTemplate);
        }

        void ShowStep(WalkthroughBaseStepItemTemplate step)
        {
            if (step == current)
            {
                return;
            }
            // The old step hears that it is leaving before the new one is recorded and told it
            // appears; a null on either side skips that event.
            current?.OnItemDisappearing();
            current = step;
            current?.OnItemAppearing();
        }

        /// <summary>
        /// Étape suivante ; la dernière ferme la présentation
        /// </summary>
        public void MoveNext()
        {
            // Example with three steps: from index 0 or 1 the next page is shown, and from index 2
            // (Count - 1) the walkthrough closes; an IndexOf of -1 shows the first page.
            int index = Children.IndexOf(CurrentPage);
            if (index < Children.Count - 1)
            {
                CurrentPage = Children[index + 1];
            }
            else
            {
                Close();
            }
        }

        public void Close()
        {
            Navigation.PopModalAsync();
        }
    }

    /// <summary>
    /// Une étape de la présentation
    /// </summary>
    public class WalkthroughBaseStepItemTemplate : ContentPage
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(WalkthroughBaseStepItemTemplate));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WalkthroughBaseStepItemTemplate));
        public static readonly BindableProperty IconTextProperty = BindableProperty.Create(nameof(IconText), typeof(string), typeof(WalkthroughBaseStepItemTemplate));
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(WalkthroughBaseStepItemTemplate), Color.Default);
        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(WalkthroughBaseStepItemTemplate));

        public event EventHandler ItemInitialized;
        public event EventHandler ItemAppearing;
        public event EventHandler ItemDisappearing;

        public string Header { get => (string)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
        public string ButtonText { get => (string)GetValue(ButtonTextProperty); set => SetValue(ButtonTextProperty, value); }

        internal void OnItemInitialized() => ItemInitialized?.Invoke(this, EventArgs.Empty);
        internal void OnItemAppearing() => ItemAppearing?.Invoke(this, EventArgs.Empty);
        internal void OnItemDisappearing() => ItemDisappearing?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Commandes de la présentation : fermer, étape suivante
    /// </summary>
    public class WalkthroughViewModel
    {
        /// <summary>
        /// The actions are wrapped as given, and with no canExecute both commands can always run.
        /// </summary>
        public WalkthroughViewModel(Action close, Action moveNext)
        {
            CloseCommand = new Command(close);
            MoveNextCommand = new Command(moveNext);
        }

        public Command CloseCommand { get; }
        public Command MoveNextCommand { get; }
    }
}
