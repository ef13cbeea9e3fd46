/*
 * Collects a license key, checks it through ProLicenseManager, and on success closes as a dialog
 * with IsAuthenticated and DialogResult set to true.
 */
using System;
using System.Windows;
using Win11EvleLixCare.Core.Modules;

namespace Win11_EvleLixCare
{
    public partial class ProAuthWindow : Window
    {
        /// <summary>
        /// Stays false unless verification succeeds, so callers can read it after the window
        /// closes.
        /// </summary>
        public bool IsAuthenticated { get; private set; } = false;

        public ProAuthWindow()
        {
            InitializeComponent();
        }

        private async void BtnVerify_Click(object sender, RoutedEventArgs e)
        {
            string key = TxtLicenseKey.Text.Trim();
            // Whitespace-only input is trimmed to empty and rejected without contacting the
            // verifier.
            if (string.IsNullOrEmpty(key))
            {
                TxtStatus.Text = "라이선스 키를 입력해주세요.";
                return;
            }

            TxtStatus.Foreground = System.Windows.Media.Brushes.LightSkyBlue;
            TxtStatus.Text = "서버 인증 중입니다. 잠시만 기다려주세요...";
            // Disabled during the await so repeated clicks cannot start parallel verifications; it
            // is re-enabled only on failure.
            BtnVerify.IsEnabled = false;

            bool isValid = await ProLicenseManager.VerifyLicenseAsync(key);

            if (isValid)
            {
                IsAuthenticated = true;
                MessageBox.Show("👑 PRO 인증이 완료되었습니다! 고급 기능을 자유롭게 사용하세요.", "인증 성공", MessageBoxButton.OK, MessageBoxImage.Information);
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                TxtStatus.Foreground = System.Windows.Media.Brushes.Tomato;
                TxtStatus.Text = "인증 실패: 유효하지 않은 라이선스 키이거나 서버 연결에 실패했습니다.";
                BtnVerify.IsEnabled = true;
            }
        }
    }
}
