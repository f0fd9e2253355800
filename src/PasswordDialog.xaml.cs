/*
 * Shows a generated password and lets the user change its length and whether uppercase letters and
 * symbols are used. Starting values come from static fields that outlive one dialog, or else from
 * SettingsStore.Current. Each change calls PasswordGenerator.Generate, which also gets the
 * exclusion and require-each options from the settings. Use copies the shown text into
 * ResultPassword and sets DialogResult to true.
 */
using System.Windows;
using System.Windows.Controls;

namespace PassManager
{
    public partial class PasswordDialog : Window
    {
        public string ResultPassword { get; private set; }

        // 세션(앱 실행) 동안만 유지하는 메모리. 앱을 껐다 켜면 설정 파일 값으로 돌아옴.
        private static int? _lastLength;
        private static bool? _lastUpper;
        private static bool? _lastSymbol;

        /// <summary>
        /// Clears the remembered choices, so the next dialog opened starts again from the saved
        /// settings.
        /// </summary>
        public static void ResetSessionMemory()
        {
            _lastLength = null; _lastUpper = null; _lastSymbol = null;
        }

        public PasswordDialog()
        {
            InitializeComponent();
            ResultPassword = "";

            var s = SettingsStore.Current;
            int len = _lastLength ?? s.GenLength;
            bool up = _lastUpper ?? s.GenUpper;
            bool sym = _lastSymbol ?? s.GenSymbol;

            LengthSlider.Value = len;
            LengthText.Text = len.ToString();
            UpperCheck.IsChecked = up;
            SymbolCheck.IsChecked = sym;

            // Generation waits for Loaded because the slider handler only regenerates once
            // IsLoaded is true. Setting LengthSlider.Value above therefore neither generates early
            // nor overwrites _lastLength.
            Loaded += (o, e) => Generate();
        }

        private void LengthSlider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged can fire inside InitializeComponent before LengthText has been created.
            if (LengthText == null) return;
            LengthText.Text = ((int)LengthSlider.Value).ToString();
            if (IsLoaded)
            {
                _lastLength = (int)LengthSlider.Value; // 세션 기억
                Generate();
            }
        }

        private void Option_Click(object sender, RoutedEventArgs e)
        {
            _lastUpper = UpperCheck.IsChecked == true;       // 세션 기억
            _lastSymbol = SymbolCheck.IsChecked == true;
            Generate();
        }

        private void Generate_Click(object sender, RoutedEventArgs e)
        {
            Generate();
        }

        private void Generate()
        {
            var s = SettingsStore.Current;
            ResultBox.Text = PasswordGenerator.Generate(
                (int)LengthSlider.Value,
                UpperCheck.IsChecked == true,
                SymbolCheck.IsChecked == true,
                s.GenExcludeSymbols, s.GenExcludeConfusing, s.GenRequireEachType);
        }

        private void Use_Click(object sender, RoutedEventArgs e)
        {
            ResultPassword = ResultBox.Text;
            // On a dialog opened with ShowDialog, this closes the window, and the caller then
            // reads ResultPassword.
            DialogResult = true;
        }
    }
}
