/*
 * Spins the Wrapper element a full turn around its Y axis every 500 ms, repeating until Stop
 * clears the flag that the loop checks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivityIndicator : ContentView
	{
		bool _playing;
		Animation _animation;
		#region Constructors
		public ActivityIndicator()
		{
			InitializeComponent();
		}
        #endregion

        #region Public Methods

        public void Start()
		{
			_animation = new Animation((d) => Wrapper.RotationY = d, 0, 360, Easing.SinIn);
			_playing = true;
			// Runs at 16 ms per frame; the last argument is checked after each cycle, so setting
			// _playing to false lets the current turn finish and then stops the loop.
			_animation.Commit(Wrapper, "Loop", 16, 500, null, null, () => _playing);
		}
		public void Stop()
		{
			_playing = false;
			_animation = null;
		}
        #endregion
    }
}
