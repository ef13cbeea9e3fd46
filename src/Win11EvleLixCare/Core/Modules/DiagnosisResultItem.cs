/*
 * Plain data holder for one diagnostic's name, status and action taken.
 */
namespace Win11EvleLixCare.Core.Modules
{
    public class DiagnosisResultItem
    {
        public string DiagnosticName { get; set; }
        public string Status { get; set; }
        public string ActionTaken { get; set; }
    }
}
