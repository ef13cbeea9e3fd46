/*
 * Starts a WPF application that shows a result window with three fixed sample diagnosis items and
 * fires a licence heartbeat without awaiting it. Once the window has loaded, it opens the PRO
 * authentication dialog over it if the licence is not PRO.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Win11EvleLixCare.Core.Modules;
using Win11_EvleLixCare;

namespace Win11EvleLixCare.Example
{
    /// <summary>
    /// 진단 결과 창과 PRO 인증 창을 띄우는 예제 호스트
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            // The returned task is discarded, so startup does not wait for the heartbeat.
            _ = ProLicenseManager.SendHeartbeatAsync();

            var resultWindow = new PostItResultWindow(new List<DiagnosisResultItem>
            {
                new DiagnosisResultItem { DiagnosticName = "C드라이브 여유 공간 부족", Status = "경고", ActionTaken = "" },
                new DiagnosisResultItem { DiagnosticName = "프린터 대기열 정체", Status = "주의", ActionTaken = "" },
                new DiagnosisResultItem { DiagnosticName = "인터넷 Hosts 파일 변조", Status = "정상", ActionTaken = "" }
            });
            // Waiting for Loaded means the result window is already up when it becomes the
            // dialog's Owner, and ShowDialog holds this handler until the dialog closes.
            resultWindow.Loaded += (s, e) =>
            {
                if (!ProLicenseManager.IsPro)
                {
                    new ProAuthWindow { Owner = resultWindow }.ShowDialog();
                }
            };
            app.Run(resultWindow);
        }
    }
}
