namespace Win11EvleLixCare.Core.Modules
{
    /// <summary>
    /// PRO 라이선스 인증 상태 저장 모델 (ProConfig.json)
    /// </summary>
    public class ProConfig
    {
        public bool IsPro { get; set; } = false;
        public string LicenseKey { get; set; } = "";
    }
}
