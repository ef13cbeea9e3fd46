/*
 * Shows a list of diagnosis results in a draggable window, plays a warning animation when any
 * result is flagged, and lets the user start a repair for each result. Each row's button carries
 * its result item in Tag. The click handler maps keywords in the item's name to flags on a
 * RepairOptions and runs WindowsComponentRepairer in the background, or offers an immediate
 * restart instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Win11EvleLixCare.Core.Modules;

namespace Win11_EvleLixCare
{
    public partial class PostItResultWindow : Window
    {
        /// <summary>
        /// Held for the Loaded check; the same list instance is bound to ResultList.
        /// </summary>
        private List<DiagnosisResultItem> _results;

        public PostItResultWindow(List<DiagnosisResultItem> results)
        {
            InitializeComponent();
            _results = results;
            ResultList.ItemsSource = _results;

            // Deferred to Loaded so the banner, canvas and storyboard resource are realized before
            // they are shown and started.
            this.Loaded += (s, e) =>
            {
                // Only these two status values trigger the warning; an empty list, or one with
                // only other statuses, leaves the banner and canvas hidden.
                if (_results.Any(r => r.Status == "위험" || r.Status == "경고"))
                {
                    WarningBanner.Visibility = Visibility.Visible;
                    ExplosionCanvas.Visibility = Visibility.Visible;
                    
                    // A missing resource, or one that is not a Storyboard, is skipped without
                    // throwing.
                    if (Resources["CometExplosionStoryboard"] is Storyboard sb)
                    {
                        sb.Begin(this);
                    }
                }
            };
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the state is checked first.
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void ResolveButton_Click(object sender, RoutedEventArgs e)
        {
            // Rows bind their DiagnosisResultItem into the button's Tag; any other sender or tag
            // makes the click do nothing.
            if (sender is System.Windows.Controls.Button btn && btn.Tag is DiagnosisResultItem item)
            {
                string diagName = item.DiagnosticName;
                try
                {
                    var repairer = new WindowsComponentRepairer();
                    var options = new RepairOptions();
                    bool hasAutoFix = false;

                    // The branches are tested in order and the first keyword match wins, so a name
                    // containing both a printer keyword and CPU gets only the printer purge.
                    if (diagName.Contains("C드라이브 여유 공간") || diagName.Contains("다이어트"))
                    {
                        options.CleanDriverStore = true;
                        hasAutoFix = true;
                    }
                    else if (diagName.Contains("프린터") || diagName.Contains("대기열"))
                    {
                        options.PurgePrinter = true;
                        hasAutoFix = true;
                    }
                    else if (diagName.Contains("블루투스") || diagName.Contains("랜카드") || diagName.Contains("인터넷") || diagName.Contains("Hosts"))
                    {
                        options.FixEdgeRedirect = true;
                        hasAutoFix = true;
                    }
                    else if (diagName.Contains("가동") || diagName.Contains("재부팅"))
                    {
                        // This branch asks for confirmation and returns early, bypassing the
                        // repair path; on Yes, shutdown /r /t 0 restarts with no delay.
                        if (MessageBox.Show("변경 사항 적용 및 좀비 상태 해결을 위해 컴퓨터를 지금 다시 시작하시겠습니까?", "PC 다시 시작", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            Process.Start("shutdown.exe", "/r /t 0");
                        }
                        return;
                    }
                    else if (diagName.Contains("디펜더") || diagName.Contains("바이러스") || diagName.Contains("SmartScreen"))
                    {
                        options.UpdateDefender = true;
                        hasAutoFix = true;
                    }
                    else if (diagName.Contains("장치 드라이버") || diagName.Contains("시스템 오류") || diagName.Contains("앱 오류") || diagName.Contains("크래시") || diagName.Contains("CPU"))
                    {
                        options.RepairSystemFiles = true;
                        options.RepairWmi = true;
                        // The BSOD fix is added only for crash or app-error names, so a CPU
                        // diagnosis gets system file and WMI repair without it.
                        options.FixBsod = diagName.Contains("크래시") || diagName.Contains("앱 오류");
                        hasAutoFix = true;
                    }
                    else if (diagName.Contains("표준 시간") || diagName.Contains("가상 메모리") || diagName.Contains("VSS"))
                    {
                        options.RepairSystemFiles = true;
                        options.RepairWmi = true;
                        // System restore is enabled only for names containing VSS; time-zone and
                        // virtual-memory names get only the file and WMI repairs.
                        options.EnableSystemRestore = diagName.Contains("VSS");
                        hasAutoFix = true;
                    }

                    if (hasAutoFix)
                    {
                        MessageBox.Show($"'{diagName}' 항목에 대한 자동 복구 프로세스를 백그라운드에서 실행합니다.", "새솔 AI 자동 복구", MessageBoxButton.OK, MessageBoxImage.Information);
                        // The repair runs off the UI thread; only the option flags set above are
                        // passed. It is awaited, so an exception it throws reaches the catch below.
                        await Task.Run(async () =>
                        {
                            await repairer.RunFullRepairAsync(options);
                            // MessageBox and the button belong to the UI thread, so the success
                            // notice and the disabling are marshalled back; the button stays
                            // enabled if the repair throws.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                MessageBox.Show($"'{diagName}' 오류가 성공적으로 영구 조치되었습니다!", "복구 완료", MessageBoxButton.OK, MessageBoxImage.Information);
                                btn.IsEnabled = false;
                            });
                        });
                    }
                    else
                    {
                        // Names matching no keyword leave hasAutoFix false and get this
                        // manual-check notice instead.
                        MessageBox.Show($"'{diagName}' 항목은 수동 점검이 필요합니다. 상세 로그 메시지를 참고하여 조치해 주세요.", "조치 안내", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                catch (Exception ex)
                {
                    // Failures from the repair or from starting shutdown.exe are reported here
                    // instead of escaping the async void handler.
                    MessageBox.Show($"조치 도구를 실행하는 동안 오류가 발생했습니다: {ex.Message}", "오류", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
